/*
 * Item view for a concession ticket: it sizes its fulfilment image from the screen width once at
 * construction, then on each binding change shows a pick-up or a delivery-to-seat image and label,
 * depending on whether the ticket has an order number.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    public partial class ConcessionsBarcodeScanItemTemplate : TalvabexContentView<ConcessionTicketViewModel>
    {
        private readonly object _qrCodeImageLock = new object();

        public ConcessionsBarcodeScanItemTemplate()
        {
            InitializeComponent();
            fullfilmentImage.ResizeKeepingAspectRatio(App.Current.ScreenWidth, 1.7777777777777777);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null view model leaves the previous image and label unchanged rather than clearing
            // them.
            if (ViewModel != null)
            {
                if (ViewModel.HasOrderNumber)
                {
                    fullfilmentImage.Source = App.Current.NamedResources.guest_pick_up;
                    instructionsLabel.Text = "Guest Pick Up";
                }
                else
                {
                    fullfilmentImage.Source = App.Current.NamedResources.delivery_to_seat;
                    instructionsLabel.Text = "Delivery To Seat";
                }
            }
        }
    }
}
