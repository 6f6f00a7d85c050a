/*
 * Presents one theater amenity and an optional external link for display. Name, description and
 * photo URLs are read straight from the wrapped `TheaterAmenity`, so those getters need a non-null
 * amenity. The two Should… flags show the modal image or the link only when the URL is neither
 * null nor whitespace.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public class TheaterAmenityViewModel : TalvabexViewModel
    {
        private TheaterAmenity _theaterAmenity;
        private string _theaterAmenityExternalUrl;

        public string ExternalUrl
        {
            get
            {
                return _theaterAmenityExternalUrl;
            }
        }

        public string Name
        {
            get
            {
                return _theaterAmenity.Name;
            }
        }

        public string Description
        {
            get
            {
                return _theaterAmenity.Description;
            }
        }

        public string LargeModalPhotoUrl
        {
            get
            {
                return _theaterAmenity.LargeModalPhotoUrl;
            }
        }

        public string LargePhotoUrl
        {
            get
            {
                return _theaterAmenity.LargePhotoUrl;
            }
        }

        public bool ShouldShowAmenityModalImage
        {
            get
            {
                return !string.IsNullOrWhiteSpace(_theaterAmenity.LargeModalPhotoUrl);
            }
        }

        public bool ShouldShowTheaterAmenityExternalUrl
        {
            get
            {
                return !string.IsNullOrWhiteSpace(_theaterAmenityExternalUrl);
            }
        }

        /// <summary>
        /// Stores both arguments without checks. A null or blank URL simply hides the link through
        /// `ShouldShowTheaterAmenityExternalUrl`.
        /// </summary>
        public TheaterAmenityViewModel(TheaterAmenity theaterAmenity, string theaterAmenityExternalUrl)
        {
            _theaterAmenity = theaterAmenity;
            _theaterAmenityExternalUrl = theaterAmenityExternalUrl;
        }
    }
}
