/*
 * Pairs a theater name with its amenities; the list starts empty, so a theater with none has zero
 * items.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TheaterAmenitiesModel
    {
        public string TheaterName { get; set; }
        public List<TheaterAmenity> Amenities { get; set; }

        public TheaterAmenitiesModel()
        {
            Amenities = new List<TheaterAmenity>();
        }
    }
}
