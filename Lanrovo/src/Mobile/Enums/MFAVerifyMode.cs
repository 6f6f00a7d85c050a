/*
 * Names when MFA verification runs: during enrollment, for a device only, or on account info
 * changes.
 */
namespace Lanrovo.Mobile.Enums
{
    public enum MFAVerifyMode
    {
        DuringEnrollment,
        DeviceOnlyVerify,
        AccountInfoChange
    }
}
