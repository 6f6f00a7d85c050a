/*
 * Holds a title, body content and image URL for gift card content.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class GiftCardContent
    {
        public string Title { get; set; }

        public string Content { get; set; }

        public string ImageUrl { get; set; }
    }
}
