/*
 * Theme settings page: binds the injected view model, hides the system-default choice when the OS
 * can't theme apps, and sends the theme key of whichever radio button becomes checked to the view
 * model's command.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class ThemeSettingPage : TalvabexContentPage<ThemeSettingViewModel>
{
    public ThemeSettingPage(ThemeSettingViewModel vm) : base()
    {
        InitializeComponent();
        
        BindingContext = vm;

        if (!App.Current.OSThemingSupported)
        {
            UseSystemDefaultGrid.IsVisible = false;
        }
    }

    /// <summary>
    /// The following handle the checked changes for each radio button.
    /// </summary>
    void DarkOffRadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // CheckedChanged also fires with false for a button being unchecked; acting only on true
        // sends one command per selection.
        if (e.Value)
        {
            this.ViewModel.CheckedChangedCommand.Execute(ThemeKey.Light);
        }
    }
    
    void UseSystemDefaultRadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        if (e.Value)
        {
            this.ViewModel.CheckedChangedCommand.Execute(ThemeKey.Default);
        }
    }
    
    void DarkOnRadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        if (e.Value)
        {
            this.ViewModel.CheckedChangedCommand.Execute(ThemeKey.Dark);
        }
    }
}
