/*
 * Groups the showtime enums for seating display, reserved seating status, sale status and ticket
 * selector kind.
 */
namespace Lanrovo.Framework.Enums
{
    namespace Showtime
    {
        /// <summary>
        /// Zero here means nothing is shown, so each seating value sits one above its
        /// ReservedStatus counterpart; PartialReservedSeating is 2 here and 1 there.
        /// </summary>
        public enum ReservedSeatingDisplayType
        {
            DoNotDisplay = 0,
            NonReservedSeating = 1,
            PartialReservedSeating = 2,
            ReservedSeating = 3
        }

        public enum ReservedStatus
        {
            NoReservedSeating = 0,
            PartialReservedSeating = 1,
            ReservedSeating = 2
        }

        /// <summary>
        /// Saleable is zero, so an unset status reads as saleable.
        /// </summary>
        public enum StatusType
        {
            Saleable = 0,
            Expired = 1,
            SoldOut = 2,
            PreSaleOnly = 3,
            VipBoxOfficeOnly = 4,
            MetOperaPatronsOnly = 5
        }

        public enum TicketSelectorType
        {
            None = 0,
            TicketSelector = 1,
            BundleSelector = 2
        }
    }
}
