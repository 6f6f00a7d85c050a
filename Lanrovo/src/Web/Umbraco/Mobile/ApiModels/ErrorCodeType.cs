namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    /// <summary>
    /// Every member has an explicit number, so adding one never shifts the others; keep existing
    /// numbers unchanged because callers compare against these codes. Ok is 0, which makes
    /// default(ErrorCodeType) read as success when a response never sets the code.
    /// </summary>
    public enum ErrorCodeType
    {
        /// <summary>
        /// No error was encountered.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// The authentication token provided is expired or has been revoked by the customer.
        /// </summary>
        AuthorizationFailureExpiredToken = 1,

        /// <summary>
        /// The authentication token is invalid.
        /// </summary>
        AuthorizationFailureToken = 2,

        /// <summary>
        /// The authentication token was not specified in the request headers.
        /// </summary>
        AuthorizationFailureHeader = 3,

        /// <summary>
        /// The user name and password provided did not authenticate.
        /// </summary>
        AuthorizationFailureLoginFailed = 4,

        /// <summary>
        /// The gift card number specified has already been registered.
        /// </summary>
        GiftCardAlreadyRegistered = 5,

        /// <summary>
        /// The gift number specified has not currently been registered.
        /// </summary>
        GiftCardDoesntExist = 6,

        /// <summary>
        /// The specified email address is already being used by another user.
        /// </summary>
        EmailAlreadyExists = 7,

        /// <summary>
        /// One or more parameters is missing from the request.
        /// </summary>
        MissingParameter = 8,

        /// <summary>
        /// The persisted password for the given token subject does not match the hashed password provided.
        /// </summary>
        AuthorizationFailurePasswordCheckFailed = 9,

        /// <summary>
        /// Unable to update or persist the mobile registration information.
        /// </summary>
        MobileRegistrationFailure = 10,

        /// <summary>
        /// One or more input parameters failed validation.
        /// </summary>
        InputValidationFailure = 11,

        /// <summary>
        /// The selected mobile device has not been authorized for use.
        /// </summary>
        UnauthorizedMobileDevice = 12,

        /// <summary>
        /// The user has been locked out due to too many invalid login attempts.
        /// </summary>
        AccountLockedOut = 13
    }
}
