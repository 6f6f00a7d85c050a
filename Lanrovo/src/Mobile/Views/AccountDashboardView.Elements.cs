using Lanrovo.Mobile.CustomElements;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using ZXing.Net.Maui.Controls;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// The named elements of the card that AccountDashboardView.Layout.cs builds in code, and the
/// template its expiration-message list uses.
/// </summary>
public partial class AccountDashboardView
{
    AccountDashboardView dashboardAccount;
    Grid memberRewardsGrid;
    Grid gridAccountItems;
    DynamicThemeLabel memberType;
    DynamicThemeLabel memberStatus;
    BarcodeGeneratorView qrCodeView;
    TalvabexCountDownView ShowtimeCountDownView;
    VerticalStackLayout toggleLayout;
    VerticalStackLayout layoutRewards;
    VerticalStackLayout PointStack;
    VerticalStackLayout layoutMessages;
    Image ExpandedRewardsImage;
    SectionTryAgainView SectionTryAgainView;

    // The rotating toggle of AccountDashboardView.MCPTier.cs is not part of the card that
    // AccountDashboardView.Layout.cs builds; its handler allows for that.
    DynamicThemeLabel ToggleButton = null;
    VisualElement ToggleFrame = null;

    /// <summary>
    /// Builds one expiration message line: the message, in the platinum style for platinum members.
    /// </summary>
    class ExpirationMessageTemplateLoader
    {
        public object[] parentValues;
        public AccountDashboardView root;

        public object LoadDataTemplate()
        {
            var label = new DynamicThemeLabel
            {
                NormalLabelStyle = ThemeLabelStyle.BulletTextGray,
                SelectedLabelStyle = ThemeLabelStyle.BulletTextGrayPlatinum,
                VerticalTextAlignment = TextAlignment.Center,
            };
            label.SetBinding(Label.TextProperty, nameof(ExpirationMessage.Message));
            label.SetBinding(DynamicThemeLabel.IsSelectedProperty, new Binding("BindingContext.IsMCPTier", source: root));
            return new HorizontalStackLayout { Margin = new Thickness(0, 10, 0, 0), Children = { label } };
        }
    }
}
