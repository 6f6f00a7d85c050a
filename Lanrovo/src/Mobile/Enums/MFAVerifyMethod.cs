/*
 * Names the two MFA verification channels; Email is zero and so the default.
 */
namespace Lanrovo.Mobile.Enums
{
    public enum MFAVerifyMethod
    {
        Email,
        SMS
    }
}
