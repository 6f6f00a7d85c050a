/*
 * Groups one movie's showtimes by print type, with an optional DiscountId that is null when unset,
 * a pass restriction flag and a BxGyPromo.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ShowtimesByMovieId
    {
        public int MovieId { get; set; }
        public int? DiscountId { get; set; }
        public bool PassRestricted { get; set; }
        /// <summary>
        /// Unlike most lists in these models, no constructor creates this one, so it stays null
        /// until assigned.
        /// </summary>
        public List<ShowtimesByPrintType> ShowtimesByPrintType { get; set; }

        public BxGyPromo BxGyPromo { get; set; }
    }
}
