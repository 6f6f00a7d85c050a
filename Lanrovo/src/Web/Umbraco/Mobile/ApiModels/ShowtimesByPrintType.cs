/*
 * Describes one print type's showtimes together with their attribute text, accessibility and print
 * attributes, and the reserved seating setting whose label GetReservedSeatingDisplayString
 * produces.
 */
using System.Collections.Generic;
using Lanrovo.Framework.Enums.Showtime;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ShowtimesByPrintType
    {
        public string PrintTypeName { get; set; }
        public string PrintAttributesText { get; set; }
        public List<BasicShowtime> Showtimes { get; set; }
        public ReservedSeatingDisplayType ReservedSeatingDisplay { get; set; }
        public List<AccessibilityAttribute> AccessibilityAttributes { get; set; }
        public List<PrintAttribute> PrintAttributes { get; set; }

        /// <summary>
        /// Same mapping as Showtime.GetReservedSeatingDisplayString: PartialReservedSeating gives
        /// "Partial Reserved Seating", while DoNotDisplay or any unlisted value gives an empty
        /// string, so an empty result means no label to show.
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

        /// <summary>
        /// Creates the three lists empty, so a print type with no accessibility or print attributes
        /// holds empty lists rather than null.
        /// </summary>
        public ShowtimesByPrintType()
        {
            Showtimes = new List<BasicShowtime>();
            AccessibilityAttributes = new List<AccessibilityAttribute>();
            PrintAttributes = new List<PrintAttribute>();
        }
    }
}
