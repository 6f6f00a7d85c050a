/*
 * Content for a special event card: a background image, a title, body text and call-to-action
 * text.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class SpecialEvent
    {
        public string SpecialEventBackgroundImage { get; set; }

        public string Title { get; set; }
        public string Body { get; set; }

        public string CTAText { get; set; }
    }
}
