/*
 * Holds incoming remote notifications in first-in, first-out order and defines their model. The
 * queue starts empty in the constructor, but its public setter lets callers replace it.
 * RemoveFromQueue relies on Queue.Dequeue, which throws InvalidOperationException on an empty
 * queue, so callers must check Count first.
 */
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.Utilities
{
    public class RemoteNotificationQueue : IRemoteNotificationQueue
    {
        public RemoteNotificationQueue()
        {
            RemoteNotifications = new Queue<LanrovoRemoteNotification>();
        }

        public Queue<LanrovoRemoteNotification> RemoteNotifications { get; set; }

        public void AddToQueue(LanrovoRemoteNotification notification)
        {
            RemoteNotifications.Enqueue(notification);
        }

        public LanrovoRemoteNotification RemoveFromQueue()
        {
            return RemoteNotifications.Dequeue();
        }
    }

    public class LanrovoRemoteNotification
    {
        public string Id { get; set; }
        /// <summary>
        /// Used as the image unless the notification supplies its own resource name.
        /// </summary>
        public string ImageResourceName { get; set; } = "informationalMessageImage";
        public string Message { get; set; }
        public string Title { get; set; }
        public string NavigationUrl { get; set; }
        public string AttachmentUrl { get; set; }
        public DateTime Received { get; set; }
        public DateTime? Viewed { get; set; }

        public int MessageId { get; set; }
        public int CampaignId { get; set; }
        public int TemplateId { get; set; }
        public NotificationSource Source { get; set; }
        public string SourceMessageId { get; set; }
        public string Category { get; set; }
        public int MovieId { get; set; }
        public int? TrailerId { get; set; }
        public string ShowdateString { get; set; }
        public string InfoUrl { get; set; }
        public string CTA_Default_Text { get; set; }	
        public string UTM_Source { get; set; }
        public string UTM_Medium { get; set; }
        public string UTM_Campaign { get; set; }
        public string UTM_Term { get; set; }
        public string UTM_Content { get; set; }
        /// <summary>
        /// Compares content fields only. Id, Received, Viewed, MessageId, CampaignId, TemplateId,
        /// Source, SourceMessageId and the CTA and UTM fields are ignored, so identical content
        /// from two campaigns counts as a duplicate. String comparison is ordinal and
        /// case-sensitive, two nulls are equal, and TrailerId null equals null. A null compareTo
        /// throws NullReferenceException.
        /// </summary>
        public bool IsDuplicate(LanrovoRemoteNotification compareTo)
        {
            return Title == compareTo.Title &&
                    Message == compareTo.Message &&
                    ImageResourceName == compareTo.ImageResourceName &&
                    NavigationUrl == compareTo.NavigationUrl &&
                    AttachmentUrl == compareTo.AttachmentUrl &&
                    Category == compareTo.Category &&
                    MovieId == compareTo.MovieId &&
                    TrailerId == compareTo.TrailerId &&
                    ShowdateString == compareTo.ShowdateString &&
                    InfoUrl == compareTo.InfoUrl;
        }
    }
}
