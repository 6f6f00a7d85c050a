/*
 * Holds subscription enums for account status, member actions, credit item kinds, payment card
 * state and plan type.
 */
using System;

namespace Lanrovo.Framework.Enums
{
    namespace Subscriptions
    {
        /// <summary>
        /// Above NonMember at zero, each status is a distinct power of two: 1, 2, 4, 8, 16.
        /// </summary>
        public enum AccountStatus
        {
            NonMember = 0,
            Active = 1,
            Cancelled = 2,
            Expired = 4,
            Paused = 8,
            CourtesyActive = 16
        }

        /// <summary>
        /// Inside this namespace the name Action binds to this enum before System.Action from the
        /// using directive, so code here that wants the delegate must write System.Action.
        /// </summary>
        public enum Action
        {
            Reactivate = 1,
            Upgrade = 2,
            PauseMembership = 3,
            UnpauseMembership = 4,
            RemoveScheduledPause = 5
        }

        /// <summary>
        /// Default is zero, so an unset credit item reads as Default rather than as any real
        /// source.
        /// </summary>
        public enum CreditItemType
        {
            Default = 0,
            Signup = 1,
            Renewal = 2,
            GiftCodeRedemption = 3,
            TicketRewardRedemption = 4,
            MovieDeduction = 5
        }

        public enum PaymentStatus
        {
            ValidCard = 1,
            InvalidCard = 2,
            NoCardOnFile = 3
        }

        public enum PlanType
        {
            None = 0,
            MovieClub = 1,
            MovieClubLite = 2, // no mobile technically
            MovieClubAnnual = 3 // introduced P4, not P2 earliest
        }
    }
}
