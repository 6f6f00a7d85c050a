/*
 * Declares small enums for customer records: gender, relationship status, expiration message
 * kinds, MFA code check results, programs and MFA code channels.
 */
using System;

namespace Lanrovo.Framework.Enums
{
    namespace Customer
    {
        /// <summary>
        /// Indicates the Gender of the Customer
        /// </summary>
        public enum GenderType
        {
            /// <summary>
            /// Zero is the enum default, so an unset gender reads as NotProvided.
            /// </summary>
            NotProvided = 0,
            Male = 1,
            Female = 2
        }

        /// <summary>
        /// Indicates the Relationship Status of the Customer
        /// </summary>
        public enum RelationshipStatusType
        {
            /// <summary>
            /// Zero is the default here too, so an unset status reads as NotProvided.
            /// </summary>
            NotProvided = 0,
            Single = 1,
            Married = 2
        }

        public enum ExpirationMessageType : int
        {
            Credit = 1,
            Points = 2
        };

        public enum MFACodeVerificationReponse
        {
            /// <summary>
            /// Verified is zero, the enum default, so an unassigned value of this type reads as
            /// Verified.
            /// </summary>
            Verified = 0,
            Invalid = 1,
            Expired = 2,
            AccountLocked = 3
        };

        public enum Program
        {
            MovieFan = 1,
            MovieClub = 2,
            MovieClubLite = 3,
            MovieClubAnnual = 4
        }

        public enum MfaCodeProvider
        {
            /// <summary>
            /// Email is zero, so it is the provider an unset value holds.
            /// </summary>
            Email = 0,
            Phone = 1
        }
    }
    
}
