/*
 * These types describe one in-app message as received in GetMessagesResponse. Message holds ids,
 * timestamps, inbox flags and priority, and nests objects for content, custom payload, trigger and
 * inbox metadata. MessageContent carries the HTML plus two layout blocks: per-edge percentages
 * with background and animation settings, and a web position string. Every type is a plain
 * receiver whose JSON keys are fixed by the attributes, so a key that doesn't match any
 * PropertyName leaves its property at the default value.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Responses
{
    public class Message
    {
        [JsonProperty(PropertyName = "messageId")]
        public string MessageId { get; set; }

        [JsonProperty(PropertyName = "campaignId")]
        public int CampaignId { get; set; }

        /// <summary>
        /// CreatedAt and ExpiresAt stay as raw strings; nothing here parses them into dates.
        /// </summary>
        [JsonProperty(PropertyName = "createdAt")]
        public string CreatedAt { get; set; }

        [JsonProperty(PropertyName = "expiresAt")]
        public string ExpiresAt { get; set; }

        [JsonProperty(PropertyName = "content")]
        public MessageContent Content { get; set; }

        [JsonProperty(PropertyName = "customPayload")]
        public MessageCustomPayload CustomPayload { get; set; }

        [JsonProperty(PropertyName = "trigger")]
        public MessageTrigger Trigger { get; set; }

        /// <summary>
        /// SaveToInbox and Read are plain bools, so they are false when the JSON lacks them.
        /// </summary>
        [JsonProperty(PropertyName = "saveToInbox")]
        public bool SaveToInbox { get; set; }

        [JsonProperty(PropertyName = "inboxMetaData")]
        public MessageInboxMetaData InboxMetaData { get; set; }

        /// <summary>
        /// Decimal, so a fractional priority level deserializes without being truncated.
        /// </summary>
        [JsonProperty(PropertyName = "priorityLevel")]
        public decimal PriorityLevel { get; set; }

        [JsonProperty(PropertyName = "read")]
        public bool Read { get; set; }
    }

    public class MessageContent
    {
        [JsonProperty(PropertyName = "html")]
        public string Html { get; set; }

        [JsonProperty(PropertyName = "inAppDisplaySettings")]
        public MessageDisplaySettings DisplaySettings { get; set; }

        [JsonProperty(PropertyName = "webInAppDisplaySettings")]
        public MessagePositionSetting WebDisplaySettings { get; set; }
    }

    public class MessageDisplaySettings
    {
        /// <summary>
        /// Each edge is an object that holds a Percentage int, not a bare number.
        /// </summary>
        [JsonProperty(PropertyName = "top")]
        public MessageDisplaySetting Top { get; set; }

        [JsonProperty(PropertyName = "right")]
        public MessageDisplaySetting Right { get; set; }

        [JsonProperty(PropertyName = "bottom")]
        public MessageDisplaySetting Bottom { get; set; }

        [JsonProperty(PropertyName = "left")]
        public MessageDisplaySetting Left { get; set; }

        [JsonProperty(PropertyName = "bgColor")]
        public MessageBgColor BgColor { get; set; }

        [JsonProperty(PropertyName = "shouldAnimate")]
        public bool ShouldAnimate { get; set; }
    }

    public class MessageDisplaySetting
    {
        [JsonProperty(PropertyName = "percentage")]
        public int Percentage { get; set; }
    }

    public class MessagePositionSetting
    {
        [JsonProperty(PropertyName = "position")]
        public string Position { get; set; }
    }

    public class MessageBgColor
    {
        /// <summary>
        /// Alpha is an int and Hex is a string; nothing here converts them into a color.
        /// </summary>
        [JsonProperty(PropertyName = "alpha")]
        public int Alpha { get; set; }

        [JsonProperty(PropertyName = "hex")]
        public string Hex { get; set; }
    }

    public class MessageCustomPayload
    {
        /// <summary>
        /// Maps the JSON key "Page" to PageName; it is capitalized, unlike every other key in this
        /// file.
        /// </summary>
        [JsonProperty(PropertyName = "Page")]
        public string PageName { get; set; }
    }

    public class MessageTrigger
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
    }

    public class MessageInboxMetaData
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "subtitle")]
        public string SubTitle { get; set; }

        [JsonProperty(PropertyName = "icon")]
        public string Icon { get; set; }
    }
}
