/*
 * Adds a bindable IsMCPTier flag to the account dashboard and turns a frame when its toggle button
 * is clicked.
 */
using Lanrovo.Mobile.Helpers;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

public partial class AccountDashboardView : TalvabexContentView
{
    public static readonly BindableProperty IsMCPTierProperty = BindableProperty.Create(
            nameof(IsMCPTier),
            typeof(bool),
            typeof(AccountDashboardView),
            propertyChanged: IsMCPTierChanged);

    public bool IsMCPTier { get => (bool)GetValue(IsMCPTierProperty); set => SetValue(IsMCPTierProperty, value); }

    private static void IsMCPTierChanged(BindableObject bindable, object oldValue, object newValue)
    {
    }

    private async void ToggleButton_Clicked(object sender, EventArgs e)
    {
        // A selected button turns the frame to -90 degrees, otherwise to 90, each over 400 ms; a
        // missing frame skips animation, and a null button counts as unselected. The animation's
        // bool result is discarded.
        _ = (ToggleButton?.IsSelected == true && ToggleFrame != null)
            ? await ToggleFrame.RotateTo(-90, 400, Easing.CubicInOut)
            : ToggleFrame == null
            ? false
            : await ToggleFrame.RotateTo(90, 400, Easing.CubicInOut);
    }
}
