/*
 * Carries a customer's identity and contact fields, favorite theaters, loyalty and subscription
 * status, MFA flags, sharing opt-out, and terms and policy acceptance.
 */
using System;
using Lanrovo.Framework.Enums.Customer;
using System.Collections.Generic;
using Lanrovo.Framework.Enums.Subscriptions;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class BasicCustomer
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public DateTime ProfileUpdateDate { get; set; }
        public List<FavoriteTheater> FavoriteTheaters { get; set; }
        public bool EnableLoyaltyProgram { get; set; }
        public bool OptedIntoLoyaltyProgram { get; set; }
        public string PostalCode { get; set; }
        public string Phone { get; set; }
        public AccountStatus SubscriptionsAccountStatus { get; set; }
        /// <summary>
        /// These are null when no policy or terms update date is known, while the non-nullable
        /// ProfileUpdateDate instead defaults to DateTime.MinValue.
        /// </summary>
        public DateTime? PolicyDateUpdated { get; set; }
        public DateTime? TermsDateUpdated { get; set; }
        public bool MFAEnrolled{ get; set; }
        public bool MFADeviceVerificationRequired { get; set; }
        public bool IsCustomerOptedOutSharing { get; set; }
        public bool PromptEnableMfaDuringSignIn { get; set; }
        public bool HasAcceptedTerms { get; set; }
        public bool HasAcceptedPolicy { get; set; }
        public BasicCustomer()
        {
            // Starting the list empty lets callers add favorite theaters without a null check.
            FavoriteTheaters = new List<FavoriteTheater>();
        }
    }
}
