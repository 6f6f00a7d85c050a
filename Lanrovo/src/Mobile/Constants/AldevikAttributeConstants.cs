/*
 * Collects the attribute keys and fixed values that describe a customer and a purchase when they
 * are sent to the Aldevik SDK.
 */
namespace Lanrovo.Mobile.Constants
{
    /// <summary>
    /// Attribute keys and values sent to the Aldevik SDK; all keys are lower case.
    /// </summary>
    public static class AldevikAttributeConstants
    {
        // Common Attributes
        public const string EmailAttributeName = "email";
        public const string EmailSha256AttributeName = "emailsha256";
        public const string FirstNameAttributeName = "firstname";
        public const string LastNameAttributeName = "lastname";
        public const string ConfirmationRefAttributeName = "confirmationref";
        public const string AmountAttributeName = "amount";
        public const string TransactionIdAttributeName = "transactionid";
        public const string ZipCodeAttributeName = "zipcode";
        public const string ClientCustomerIdAttributeName = "clientcustomerid";
        public const string CustomerTypeAttributeName = "customertype";
        /// <summary>
        /// loggedin and guest are the two values paired with the customertype key.
        /// </summary>
        public const string CustomerTypeLoggedInAttributeName = "loggedin";
        public const string CustomerTypeGuestAttributeName = "guest";
        public const string CurrencyAttributeName = "currency";
        /// <summary>
        /// Value constants keep their own casing, so USD and EN are upper case even though every
        /// key is lower case.
        /// </summary>
        public const string CurrencyAttributeUSDValue = "USD";
        public const string LanguageAttributeName = "language";
        public const string LanguageAttributeENValue = "EN";
        /// <summary>
        /// The purchase type key sends the string transactiontype, not purchasetype.
        /// </summary>
        public const string PurchaseTypeAttributeName = "transactiontype";
        public const string PurchaseTypeAttributeTicketsOnlyValue = "Movie";
        /// <summary>
        /// The ticket-with-concessions value is the tickets-only and concessions-only values joined
        /// by a pipe: Movie plus SIAT gives Movie|SIAT.
        /// </summary>
        public const string PurchaseTypeAttributeTicketWithConcessionsValue = "Movie|SIAT";
        public const string PurchaseTypeAttributeConcessionsOnlyValue = "SIAT";
        public const string SandboxAttributeName = "sandbox";
        /// <summary>
        /// The sandbox flag is sent as the strings true and false, not as a boolean.
        /// </summary>
        public const string SandboxAttributeTrueValue = "true";
        public const string SandboxAttributeFalseValue = "false";
        /// <summary>
        /// This is the only key that contains an underscore.
        /// </summary>
        public const string MemberStatusTypeAttributeName = "member_status";
    }
}
