/*
 * Describes one print attribute for display, with name, alt text, icon flag, premium flag, image
 * URL, description and an integer DisplayOrder.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class PrintAttribute
    {
        public string DisplayName { get; set; }
        public string AltText { get; set; }
        public bool ShowIcon { get; set; }
        public bool IsPremium { get; set; }
        public int DisplayOrder { get; set; }
        public string ImageUrl { get; set; }
        public string Description { get; set; }
    }
}
