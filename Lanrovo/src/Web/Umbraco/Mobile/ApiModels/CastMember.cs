/*
 * Holds a cast member's name and the URL of their image.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class CastMember
    {
        public string Name { get; set; }
        public string ImageUrl { get; set; }
    }
}
