/*
 * Describes a movie for listings: identity and titles, poster, still and promo art, showing and
 * pre-sale flags, run time and rating, VR policies, and spotlight display settings. No constructor
 * sets anything, so all flags default to false and all reference fields to null.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class BasicMovie
    {
        public int LanrovoId { get; set; }
        public string HiResMoviePosterUrl { get; set; }
        public string Title { get; set; }
        public string ShortTitle { get; set; }
        public bool FlagNowShowing { get; set; }
        public bool FlagComingSoon { get; set; }
        public bool FlagVirtualReality { get; set; }
        public bool FlagAdvancedTickets { get; set; }
        public int RunTime { get; set; }
        public string MpaaRating { get; set; }
        public bool Saleable { get; set; }
        /// <summary>
        /// Both dates are nullable, so an unknown on-sale or public viewing date stays null rather
        /// than DateTime.MinValue.
        /// </summary>
        public System.DateTime? PublicOnSaleDate { get; set; }
        /// <summary>
        /// Only this property is virtual, so a derived class can override just this date.
        /// </summary>
        public virtual System.DateTime? AvailableToViewPubliclyDate { get; set; }
        /// <summary>
        /// Holds a Trailer object rather than a URL and is null until assigned.
        /// </summary>
        public Trailer PrimaryTrailer { get; set; }
        public string PrimaryMovieStill { get; set; }
        public string VrAgePolicy { get; set; }
        public string VrHeightPolicy { get; set; }
        public string PrintAttributeName { get; set; }
        public string SpecialInstructions { get; set; }
        public string PromoImage { get; set; }
        public string PromoText { get; set; }
        public string CTAButtonText { get; set; }
        public bool FlagRecommended { get; set; }
        public bool FlagPreSale { get; set; }
        public string PreSaleMessage { get; set; }
        public string PreSaleLinkText { get; set; }
        public string PreSaleLinkUrl { get; set; }
        public string Synopsis { get; set; }
        public bool FlagTrending { get; set; }
        public bool IsSpotlightedMovie { get; set; }
        public string SpotlightedMovieForegroundImage { get; set; }
        public string SpotlightedMovieBackgroundColor { get; set; }
        public string SpotlightedMovieCopyRightInfo { get; set; }
        public bool IsSpotlightedMovieLightTheme { get; set; }
    }
}
