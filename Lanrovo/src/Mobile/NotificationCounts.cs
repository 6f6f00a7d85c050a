namespace Lanrovo.Mobile
{
    /// <summary>
    /// The counts NotificationsMgr reports whenever its saved notifications change.
    /// </summary>
    public class NotificationCounts
    {
        public int UnviewedNotifications { get; set; }
    }
}
