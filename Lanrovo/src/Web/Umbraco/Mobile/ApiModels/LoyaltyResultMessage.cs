namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    /// <summary>
    /// Loyalty Result Message
    /// </summary>
    public class LoyaltyResultMessage
    {
        /// <summary>
        /// Empty constructor
        /// </summary>
        public LoyaltyResultMessage()
        {
        }

        /// <summary>
        /// The Message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Caption/Header of this message
        /// </summary>
        public string Caption { get; set; }
    }
}
