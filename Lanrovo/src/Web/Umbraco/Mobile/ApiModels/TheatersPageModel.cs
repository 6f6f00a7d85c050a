/*
 * Wraps theater search results near a location for the theaters page.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TheatersPageModel
    {
        public TheaterSearchResults TheatersNearLocation { get; set; }
    }
}
