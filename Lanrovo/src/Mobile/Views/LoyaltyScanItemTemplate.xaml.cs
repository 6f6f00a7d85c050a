/*
 * Displays a loyalty QR code card bound to a LoyaltyQRCodeViewModel. The constructor shows the
 * wallet image only when Apple Wallet is supported and sizes the header from the screen width.
 * Each time a non-null view model is bound, label styles and colors are applied and the QR code is
 * set to the loyalty ID. Tapping the wallet image runs the view model's add-to-wallet command.
 */
using Lanrovo.Mobile.Theming;
using Lanrovo.Mobile.ViewModels;
using System;
using ZXing.Net.Maui;

namespace Lanrovo.Mobile.Views;

public partial class LoyaltyScanItemTemplate : TalvabexContentView<LoyaltyQRCodeViewModel>
{
    private readonly object _qrCodeImageLock = new object();

    public LoyaltyScanItemTemplate()
    {
        InitializeComponent();

        if (MobileApp.Instance.IsAppleWalletSupported)
        {
            // The same resource is used for light and dark themes, so the image does not change
            // with the theme.
            imgWallet.SetAppTheme(Image.SourceProperty, App.Current.NamedResources.add_to_wallet, App.Current.NamedResources.add_to_wallet);
        }

        // The header height is the screen width divided by about 1.78; a width of 390 gives about
        // 219.4.
        var height = App.Current.ScreenWidth / 1.7777777777777777;
        headerLayout.HeightRequest = height;
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // A null view model leaves the previous styles, colors and QR value in place.
        if (ViewModel != null)
        {
            SetTextColors();
            qrCodeImage.Value = ViewModel.LoyaltyID;            
        }
    }

    private void SetTextColors()
    {
        try
        {
            // Default colors per spec
            var headerStyle = App.Current.NamedResources.tl_BodyTextPlatinumStyle;
            var sectionStyle = App.Current.NamedResources.tl_HeaderPlatinumStyle;
            var qrTitleStyle = App.Current.NamedResources.tl_RewardTitlePrimaryPlatinumStyle;
            var greySectionStyle = App.Current.NamedResources.sectionHeaderStyle;
            var bodyTextStyle = App.Current.NamedResources.tl_BodyTextStyle;
            var titleTextStyle = App.Current.NamedResources.tl_HeaderLargeStyle;
            var customColor = Colors.Black;

            if (Account.Instance?.CustomerAcctStatus != null)
            {
                // MovieFan members and MCP-tier accounts read loyaltyMemberTextColor; all others
                // read loyaltyMemberMCTextColor. A missing or null resource keeps black.
                if ((Account.Instance.CustomerAcctStatus?.Program == Framework.Enums.Customer.Program.MovieFan) || ViewModel.IsMCPTier)
                {
                    if (Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("loyaltyMemberTextColor", out var qrVal))
                        if (qrVal is not null)
                            customColor = (Color)qrVal;
                }
                else
                {
                    if (Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("loyaltyMemberMCTextColor", out var mcQRVal))
                        if (mcQRVal is not null)
                            customColor = (Color)mcQRVal;
                }
            }

            // Styles depend only on IsMCPTier, not on the program checked above.
            if (ViewModel.IsMCPTier)
            {
                lblCustomerName.Style = qrTitleStyle;
                lblCustomerId.Style = headerStyle;
                lblBottomHeaderText.Style = sectionStyle;
                lblBottomText.Style = headerStyle;
            }
            else
            {
                lblCustomerName.Style = titleTextStyle;
                lblCustomerId.Style = bodyTextStyle;
                lblBottomHeaderText.Style = greySectionStyle;
                lblBottomText.Style = bodyTextStyle;
            }

            // Colors are set directly, so they override the colors of the styles just assigned.
            // lblCustomerName is not recolored.
            lblCustomerId.TextColor = customColor;
            lblBottomHeaderText.TextColor = customColor;
            lblBottomText.TextColor = customColor;
            statusLabel.TextColor = customColor;
            membershipStatusLimitations.TextColor = customColor;
            membershipStatusPauseOrHold.TextColor = customColor;
        }
        catch (Exception ex)
        {
            // An exception, such as a resource that is not a Color, is logged, and any styles
            // already set stay.
            MobileApp.Instance?.LogException(ex);
        }
    }

    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        // Nothing happens when no view model is bound.
        ViewModel?.AddToWalletCommand.Execute(null);
    }
}
