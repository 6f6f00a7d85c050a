/*
 * Backs a theme settings screen with three mutually exclusive radio flags: dark, light and
 * follow-system default. Initialize records a screen view and sets the flags from the stored
 * DarkThemeOn setting. The CheckedChanged command stores the choice, updates the app theme and
 * then sends an analytics event. Exceptions are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels;

public partial class ThemeSettingViewModel : TalvabexViewModel
{
    [ObservableProperty]
    bool isDark;

    [ObservableProperty]
    bool isLight;

    [ObservableProperty]
    bool isDefault;

    public ThemeSettingViewModel() : base()
    {
        Title = "Dark Theme";
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        Analytics.MeasureScreen(AnalyticsScreenNames.ThemeSetting);
        SetRadio();
    }

    void SetRadio()
    {
        try
        {
            // A missing stored value means the user chose Default, so only IsDefault ends up true.
            if (Settings.DarkThemeOn.HasValue)
                SetThemeProperties(Settings.DarkThemeOn.Value);
            else
                SetThemeProperties(false, true);
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    /// <summary>
    /// IsLight is the inverse of IsDark unless IsDefault is set, in which case IsLight is false.
    /// </summary>
    void SetThemeProperties(bool isDarkTheme, bool isDefault = false)
    {
        IsDark = isDarkTheme;
        // For example, SetThemeProperties(false, true) gives IsDark false, IsLight false and
        // IsDefault true.
        IsLight = !isDarkTheme && !isDefault;
        IsDefault = isDefault;
    }

    public void TrackThemeAction()
    {
        try
        {
            Dictionary<string, string> dict = new();
            // CheckedChanged calls this after ApplyTheme, so the caption read here reflects the
            // newly applied theme.
            dict.Add(AnalyticsActions.ThemeChanged, App.Current.SelectedThemeCaption);
            Analytics.MeasureEvent(AnalyticsCategory.Theme, dict, false);
        }
        catch { }
    }

    void ApplyTheme(AppTheme theme, bool? darkThemeValue)
    {
        try
        {
            // Default stores null so that SetRadio later reads it as no explicit choice.
            Settings.DarkThemeOn = darkThemeValue;
            // UserAppTheme is reassigned only when it differs from RequestedTheme, but ApplyTheme
            // runs either way.
            if (App.Current!.RequestedTheme != App.Current.UserAppTheme)
            {
                App.Current.UserAppTheme = theme;
            }

            App.Current.ApplyTheme();
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }

    [RelayCommand]
    void CheckedChanged(ThemeKey key)
    {
        try
        {
            // A key outside these three cases applies nothing but is still tracked below.
            switch (key)
            {
                case ThemeKey.Dark:
                    ApplyTheme(AppTheme.Dark, true);
                    break;

                case ThemeKey.Light:
                    ApplyTheme(AppTheme.Light, false);
                    break;

                case ThemeKey.Default:
                    ApplyTheme(AppTheme.Unspecified, null);
                    break;
            }

            TrackThemeAction();
        }
        catch (Exception ex)
        {
            MobileApp.Instance.LogException(ex);
        }
    }
}
