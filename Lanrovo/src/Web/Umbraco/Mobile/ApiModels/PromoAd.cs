/*
 * Holds one promotional ad: an image with alt text, a target URL, a title and body text, and a
 * separate button URL.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class PromoAd
    {
        public string ImageUrl { get; set; }
        public string TargetUrl { get; set; }
        public string AltText { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string ButtonUrl { get; set; }
    }
}
