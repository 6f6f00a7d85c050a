namespace Lanrovo.Mobile
{
    /// <summary>
    /// Whether the hot-movie panel still shows for one movie; ShowView turns false once the
    /// member dismisses it.
    /// </summary>
    public class HotMovieTracking
    {
        public string Id { get; set; }
        public bool ShowView { get; set; }
    }
}
