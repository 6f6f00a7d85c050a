/*
 * A theater's name with the URL of its large image.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class TheaterImage
    {
        public string LargeTheaterImageUrl { get; set; }
        public string Name { get; set; }
    }
}
