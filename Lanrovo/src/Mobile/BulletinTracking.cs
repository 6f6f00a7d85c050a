using System;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// What the app remembers of one bulletin: the publish date it last saw, whether the member
    /// dismissed it and how often it was shown. Kept by MobileApp, keyed by the bulletin Id.
    /// </summary>
    public class BulletinTracking
    {
        public int Id { get; set; }
        public DateTime LastPublishedDate { get; set; }
        public bool Dismissed { get; set; }
        public int NumberOfViews { get; set; }
    }
}
