/*
 * Pairs an accessibility attribute's display name with the URL of its image.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class AccessibilityAttribute
    {
        public string Name { get; set; }
        public string ImageUrl { get; set; }
    }
}
