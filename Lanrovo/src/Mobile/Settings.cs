using System;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// The member's own choices and the app's small local flags, kept on the device through
    /// Preferences (the remote, server-side settings are MobileSettings).
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Null until the member picks a theme, so the app follows the system theme.
        /// </summary>
        public static bool? DarkThemeOn
        {
            get => Preferences.ContainsKey(nameof(DarkThemeOn)) ? Preferences.Get(nameof(DarkThemeOn), false) : null;
            set
            {
                if (value.HasValue)
                {
                    Preferences.Set(nameof(DarkThemeOn), value.Value);
                }
                else
                {
                    Preferences.Remove(nameof(DarkThemeOn));
                }
            }
        }

        /// <summary>
        /// True until the first launch has been completed (the flash cards clear it).
        /// </summary>
        public static bool FirstLaunch
        {
            get => Preferences.Get(nameof(FirstLaunch), true);
            set => Preferences.Set(nameof(FirstLaunch), value);
        }

        public static bool NotificationsAllowed
        {
            get => Preferences.Get(nameof(NotificationsAllowed), false);
            set => Preferences.Set(nameof(NotificationsAllowed), value);
        }

        public static bool HasUserDeniedRemoteNotifications
        {
            get => Preferences.Get(nameof(HasUserDeniedRemoteNotifications), false);
            set => Preferences.Set(nameof(HasUserDeniedRemoteNotifications), value);
        }

        public static bool ShowFuturePushNotificationPrompts
        {
            get => Preferences.Get(nameof(ShowFuturePushNotificationPrompts), true);
            set => Preferences.Set(nameof(ShowFuturePushNotificationPrompts), value);
        }

        /// <summary>
        /// Setting the token also stamps LastTimeTalvabexPushTokenSet, from which its age is
        /// judged.
        /// </summary>
        public static string TalvabexPushToken
        {
            get => Preferences.Get(nameof(TalvabexPushToken), null);
            set
            {
                Preferences.Set(nameof(TalvabexPushToken), value);
                LastTimeTalvabexPushTokenSet = DateTime.Now;
            }
        }

        public static DateTime LastTimeTalvabexPushTokenSet
        {
            get => Preferences.Get(nameof(LastTimeTalvabexPushTokenSet), DateTime.MinValue);
            private set => Preferences.Set(nameof(LastTimeTalvabexPushTokenSet), value);
        }

        public static bool HasShownWelcomeToMCPlatiniumPopUp
        {
            get => Preferences.Get(nameof(HasShownWelcomeToMCPlatiniumPopUp), false);
            set => Preferences.Set(nameof(HasShownWelcomeToMCPlatiniumPopUp), value);
        }

        public static bool ShownWelcomeToMCPPanel
        {
            get => Preferences.Get(nameof(ShownWelcomeToMCPPanel), false);
            set => Preferences.Set(nameof(ShownWelcomeToMCPPanel), value);
        }

        /// <summary>
        /// The device calendar the member chose for saved showtimes.
        /// </summary>
        public static string CalendarExternalID
        {
            get => Preferences.Get(nameof(CalendarExternalID), null);
            set => Preferences.Set(nameof(CalendarExternalID), value);
        }

        /// <summary>
        /// Whether the member signs in with biometrics; Account sets it at sign-in.
        /// </summary>
        public static bool UseBiometrics
        {
            get => Preferences.Get(nameof(UseBiometrics), false);
            set => Preferences.Set(nameof(UseBiometrics), value);
        }

        public static DateTime LastTimeMorePageSelected
        {
            get => Preferences.Get(nameof(LastTimeMorePageSelected), DateTime.MinValue);
            set => Preferences.Set(nameof(LastTimeMorePageSelected), value);
        }

        /// <summary>
        /// Off unless the preference is set, since trace files grow with every traced call.
        /// </summary>
        public static bool EnableTraceFiles => Preferences.Get(nameof(EnableTraceFiles), false);
    }
}
