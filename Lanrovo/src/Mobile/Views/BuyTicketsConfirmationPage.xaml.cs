using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.Models;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Font = Microsoft.Maui.Graphics.Font;
#if ANDROID
using Google.Android.Material.Button;
#endif

#if IOS
using UIKit;
#endif

namespace Lanrovo.Mobile.Views;

public partial class BuyTicketsConfirmationPage : TalvabexContentPage<BuyTicketsConfirmationViewModel>
{
    public BuyTicketsConfirmationPage()
    {
        InitializeComponent();

        BindingRelay<string>(x => x.TicketConfirmationViewModel.OrderNumber, x => x.QrCodeValue);
        BindingRelay<bool>(x => x.TicketConfirmationViewModel.HasOrderNumber, x => x.QrCodeControl.IsVisible);
        BindingRelay<string>(x => x.TicketConfirmationViewModel.OrderNumber, x => x.OrderNumberLabel.Text);
        BindingRelay<bool>(x => x.TicketConfirmationViewModel.HasOrderNumber, x => x.OrderNumberStack.IsVisible);
        BindingRelay<string>(x => x.TicketConfirmationViewModel.OrderNumber, x => x.OrderNumberLabelConfirmation.Text);
        BindingRelay<bool>(x => x.TicketConfirmationViewModel.HasOrderNumber, x => x.HideOrderNumberStack.IsVisible);

        BindingRelay<string>(x => x.ConfirmationIdCaption, y => y.ConfirmationIdLabel.Text);
        BindingRelay<long>(x => x.ConfirmationId, y => y.ConfirmationNumberLabel.Text);
        BindingRelay<long>(x => x.ConfirmationId, y => y.QrConfirmationNumberLabel.Text);
        BindingRelay<string>(x => x.ConfirmationIdCaption, y => y.QrConfirmationIdLabel.Text);
        BindingRelay<string>(x => x.SeatsInformation, y => y.selectedSeatsLabel.Text);
        BindingRelay<string>(x => x.SectionInformation, y => y.selectedSectionsLabel.Text);

        BindingRelay<string>(x => x.QrCodeDirections, x => x.CheckListLabel.Text);
        BindingRelay<bool>(x => x.IsNationalCinemaDayTicket, x => x.CheckListCheckmarkGrid.IsVisible);
        
        BindingRelay<bool>(x => x.IsTextTicketsEnabled, x => x.TextTicketButton.IsVisible);
        BindingRelay<IAsyncRelayCommand>(x => x.SendTextMyTicketsCommand, x => x.TextTicketButton.Command);

#if IOS
        BindingRelay<bool>(x => x.IsTextTicketsEnabled, x => x.GooglePayTextButton.IsVisible);
        BindingRelay<IAsyncRelayCommand>(x => x.SendTextMyTicketsCommand, x => x.GooglePayTextButton.Command);
#endif
        BindingRelay<IAsyncRelayCommand>(x => x.AddToWalletCommand, x => x.GooglePayButton.Command);

        BindingRelay<bool>(x => x.ShowTicketBulletin, x => x.MainContent.IsVisible);
        BindingRelay<BulletinViewModel>(x => x.TicketBulletin, x => x.TicketBulletin);
        BindingRelay<bool>(x => x.TicketConfirmationViewModel.IsRefund, x => x.RefundText.IsVisible);

        BindingRelay<IAsyncRelayCommand>(x => x.QRCodeSelectedCommand, x => x.ShowQrCodeTapGestureRecognizer.Command);
        BindingRelay<IAsyncRelayCommand>(x => x.QRCodeSelectedCommand, x => x.CloseQrCodeTapGestureRecognizer.Command);
        BindingRelay<string>(x => x.QRCodePanelHeader, x => x.QRCodePanelHeader.Text);
        BindingRelay<string>(x => x.ConfirmationIdCaption, x => x.ConfirmationIdLabelQR.Text);
        BindingRelay<bool>(x => x.HasReverseBarcode, x => x.ReverseQrCodesControl.IsVisible);
        BindingRelay<bool>(x => x.HasForwardBarcode, x => x.ForwardQrCodesControl.IsVisible);

        BindingRelay<bool>(x => x.ShouldPermissionPanelVisible, x => x.PermissionsPanel.IsVisible);
        BindingRelay<IRelayCommand>(x => x.PermissionsCloseCommand, x => x.ClosePermissionsTapGestureRecognizer.Command);
        BindingRelay<string>(x => x.PermissionsTitleText, x => x.PermissionsTitle.Text);
        BindingRelay<string>(x => x.PermissionsBodyText, x => x.PermissionsBody.Text);
        BindingRelay<bool>(x => x.ShowPermissionsCheckmarkList, x => x.PermissionsCheckmarkList.IsVisible);

        BindingRelay<string>(x => x.PermissionsSubtitleText, x => x.PermissionsSubtitle.Text);
        BindingRelay<string>(x => x.NotificationsPermissionsImage, x => x.NotificationsPermissionsImage.Source);
        BindingRelay<string>(x => x.NotificationsPermissionText, x => x.NotificationsPermissionText.Text);
        BindingRelay<string>(x => x.BackgroundLocationPermissionImage, x => x.BackgroundLocationPermissionImage.Source);
        BindingRelay<string>(x => x.LocationAllTimePermissionText, x => x.LocationAllTimePermissionText.Text);

        BindingRelay<string>(x => x.PermissionsPrimaryButtonText, x => x.PermissionsPrimaryButton.Text);
        BindingRelay<IAsyncRelayCommand>(x => x.CheckPermissionsCommand, x => x.PermissionsPrimaryButtonTapGestureRecognizer.Command);
        BindingRelay<string>(x => x.PermissionsSecondaryButtonText, x => x.PermissionsSecondaryButton.Text);
        BindingRelay<IRelayCommand>(x => x.RemindMeLaterCommand, x => x.PermissionsSecondaryButtonTapGestureRecognizer.Command);
        
        BindingRelay<bool>(x => x.HasTheaterSpecificInstructions, x => x.DetailsTabButton.IsVisible);
    }
}
