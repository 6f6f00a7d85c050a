/*
 * Plain holder for campaign, template and message ids, with no JSON name attributes.
 */
namespace Lanrovo.Mobile.Services.Iterable
{
    public class IterableNotificationMetaData
    {
        public int CampaignId { get; set; }
        public int TemplateId { get; set; }
        public string MessageId { get; set; }
    }
}
