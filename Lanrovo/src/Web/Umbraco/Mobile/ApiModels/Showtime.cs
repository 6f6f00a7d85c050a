/*
 * Extends BasicShowtime with movie, print and print type data and a reserved seating setting,
 * which GetReservedSeatingDisplayString turns into label text.
 */
using Lanrovo.Framework.Enums.Showtime;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Showtime : BasicShowtime
    {
        public int MovieId { get; set; }
        public int PrintId { get; set; }
        public string PrintTypeName { get; set; }
        public ReservedSeatingDisplayType ReservedSeatingDisplay { get; set; }

        /// <summary>
        /// Maps the enum to a label, so ReservedSeating gives "Reserved Seating", while
        /// DoNotDisplay and any other value give an empty string; ShowtimesByPrintType holds an
        /// identical mapping, so change both together.
        /// </summary>
        public string GetReservedSeatingDisplayString()
        {
            switch (ReservedSeatingDisplay)
            {
                case ReservedSeatingDisplayType.DoNotDisplay:
                    return "";
                case ReservedSeatingDisplayType.NonReservedSeating:
                    return "Non-Reserved Seating";
                case ReservedSeatingDisplayType.PartialReservedSeating:
                    return "Partial Reserved Seating";
                case ReservedSeatingDisplayType.ReservedSeating:
                    return "Reserved Seating";
                default:
                    return "";
            }
        }
    }
}
