namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    /// <summary>
    /// A movie trailer's video.
    /// </summary>
    public class Trailer
    {
        public string Url { get; set; }
    }
}
