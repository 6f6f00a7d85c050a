using System.Collections.Generic;
using Lanrovo.Framework.Enums.Loyalty;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels.Interfaces
{
    /// <summary>
    /// Access to customer specific information such as profile data, favorites, gift cards and purchases.
    /// </summary>
    public interface ICustomer
    {
        /// <summary>
        /// Verify the provided email and password and return all profile information for the customer if successful.
        /// </summary>
        /// <param name="email">Customer profile email address.</param>
        /// <param name="password">Customer profile password, this value is compared to a hash of the user's password.</param>
        /// <returns>BaseResponse<CustomerTokenModel> containing the successfuly logged in customer profile information.</returns>
        BaseResponse<CustomerTokenModel> Customer(string email, string password);

        /// <summary>
        /// Create the provided customer profile information.
        /// </summary>
        /// <param name="firstName">Customer profile first name.</param>
        /// <param name="lastName">Customer profile last name.</param>
        /// <param name="email">Customer profile email address.</param>
        /// <param name="password">Customer profile password.</param>
        /// <returns>BaseResponse<CustomerTokenModel> containing the complete profile information for the successfuly created / new customer profile.</returns>
        BaseResponse<CustomerTokenModel> Create(string firstName, string lastName, string email, string password);

        /// <summary>
        /// Update the specified customer profile with the provided values.
        /// </summary>
        /// <param name="updateProfile">ProfileUpdate object containing the customer's email address and any new / updated profile values.</param>
        /// <returns>BaseResponse<CustomerTokenModel> containing the complete updated profile information for the successfuly updated customer profile information.</returns>
        BaseResponse<CustomerTokenModel> Update(ProfileUpdate updateProfile);

        /// <summary>
        /// Retrieve the confirmation numbers for all electronic ticket orders the customer has recently made.
        /// </summary>
        /// <param name="customerId">The unique CDA customer identifier for the customer.</param>
        /// <returns>BaseResponse<List<TicketConfirmation>> object containing the set of ticket confirmation numbers associated with the customer.</returns>
        BaseResponse<List<TicketConfirmation>> Purchases(int customerId);

        /// <summary>
        /// Add the provided theater to the customer's list of favorite theaters.
        /// </summary>
        /// <param name="customerId">The unique CDA customer identifier of the customer.</param>
        /// <param name="theaterId">The unique CDA theater identifier of the theater.</param>
        /// <returns>BaseResponse<bool> indicating whether the operation was successful or not.</returns>
        BaseResponse<bool> AddFavorite(int customerId, int theaterId);

        /// <summary>
        /// Remove the provided theater from the customer's list of favorite theaters.
        /// </summary>
        /// <param name="customerId">The unique CDA customer identifier of the customer.</param>
        /// <param name="theaterId">The unique CDA theater identifier of the theater.</param>
        BaseResponse<bool> RemoveFavorite(int customerId, int theaterId);

        /// <summary>
        /// Return all of the gift cards registered by the customer.
        /// </summary>
        /// <param name="customerId">The unique CDA customer identifier of the customer.</param>
        /// <returns>BaseResponse<List<GiftCard>> containing the complete list of registered gift cards for the customer.</returns>
        BaseResponse<List<GiftCard>> GiftCards(int customerId);

        /// <summary>
        /// Register the gift card for the provided customer.
        /// </summary>
        /// <param name="customerId">The unique CDA customer identifier of the customer.</param>
        /// <param name="giftCardName">The description of the new gift card to be registered.</param>
        /// <param name="giftCardNumber">The unique gift card number.</param>
        /// <returns>BaseResponse<bool> indicating whether the operaton was successful or not.</returns>
        BaseResponse<bool> RegisterGiftCard(int customerId, string giftCardName, string giftCardNumber);

        /// <summary>
        /// Remove the registered gift card for the provided customer.
        /// </summary>
        /// <param name="customerId">The unique CDA customer identifier of the customer.</param>
        /// <param name="giftCardNumber">The unique gift card number.</param>
        /// <returns>BaseResponse<bool> indicating whether the operaton was successful or not.</returns>
        BaseResponse<bool> DeleteGiftCard(int customerId, string giftCardNumber);

        /// <summary>
        /// Reset the customer's profile password to a random, unique value and email the password to the customer.
        /// </summary>
        /// <param name="email">Email address of the customer.</param>
        /// <returns>BaseResponse<bool> indicating whether the operation was successful or not.</returns>
        BaseResponse<bool> ResetPassword(string email);

        /// <summary>
        /// Return ticket purchase information for the customer's most recent order which is associated with the provided confirmation number.
        /// </summary>
        /// <param name="email">Email of the customer who purchased the tickets.</param>
        /// <param name="confirmation">The confirmation number of the ticket purchase.</param>
        BaseResponse<TicketConfirmation> Confirmation(string email, long confirmation);

        /// <summary>
        /// Return the current ticket prices at the given theater / showtime.
        /// </summary>
        /// <param name="theaterId">The unique CDA theater identifier of the theater.</param>
        /// <param name="showtimeId">The unique CDA showtime identifier.</param>
        /// <returns>List<TicketPrice> containing the available ticket prices for the theater and showtime specified.</returns>
        BaseResponse<List<TicketPrice>> TicketPrices(int theaterId, int showtimeId);

        /// <summary>
        /// Gets the detailed transaction history for a specific Lanrovo customer.
        /// </summary>
        /// <param name="customerId">The unique CDA customer identifier of the customer.</param>
        /// <returns>BaseResponse<Customer> object containing the combined Onboarding and database profile information for the customer.</returns>
        BaseResponse<Customer> Details(int customerId);

    } // interface
}
