/*
 * A BasicTheater plus its amenity list, which the constructor creates empty.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Theater : BasicTheater
    {
        public List<TheaterAmenity> TheaterAmenities { get; set; }

        public Theater()
        {
            TheaterAmenities = new List<TheaterAmenity>();
        }
    }
}
