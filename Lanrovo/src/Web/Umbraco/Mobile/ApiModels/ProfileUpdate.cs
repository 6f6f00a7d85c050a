/*
 * Carries the fields of a customer profile change keyed by Id, including an old and new password
 * pair.
 */
using Lanrovo.Framework.Enums.Customer;
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ProfileUpdate
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        /// <summary>
        /// Gender, relationship status and both dates are nullable, so an absent value stays null
        /// instead of falling to the enum's zero member or DateTime.MinValue.
        /// </summary>
        public GenderType? Gender { get; set; }
        public RelationshipStatusType? RelationshipStatus { get; set; }
        public DateTime? BirthDate { get; set; }
        public DateTime? AnniversaryDate { get; set; }
        public string PostalCode { get; set; }
        public string Phone { get; set; }
    }
}
