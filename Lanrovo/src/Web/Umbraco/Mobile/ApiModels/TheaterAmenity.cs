/*
 * One amenity with a name and description and three image pairs, each in small and large sizes:
 * icon images, photos and modal photos.
 */
using Lanrovo.Framework.Enums.Customer;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TheaterAmenity
    {
        public string Name { get; set; }
        public string SmallImageUrl { get; set; }
        public string LargeImageUrl { get; set; }
        public string SmallPhotoUrl { get; set; }
        public string LargePhotoUrl { get; set; }
        public string SmallModalPhotoUrl { get; set; }
        public string LargeModalPhotoUrl { get; set; }
        public string Description { get; set; }
    }
}
