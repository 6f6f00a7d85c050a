/*
 * Marks why a refresh is needed; NotDefined, the zero value, means no reason is set.
 */
namespace Lanrovo.Mobile.Enums
{
    public enum RefreshFlag
    {
        NotDefined,
        ProfileEdited,
        PushNotificationSettingChanged
    }
}
