/*
 * One recommendation entry; its Id is a string, and Type, Name, Url and ImageUrl are plain strings
 * too.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class RecommendedMovieItem
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string ImageUrl { get; set; }
    }
}
