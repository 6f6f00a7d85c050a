/*
 * Maps each carousel item by exact runtime type to its scan or card template. Movie tickets,
 * concession tickets, loyalty QR codes, gift cards and rewards each get their own template.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    public class TicketCarouselTemplateSelector : ViewDataTemplateSelector
    {
        public TicketCarouselTemplateSelector()
        {
            Register<MovieTicketViewModel, TodaysTicketBarcodeScanItemTemplate>();
            Register<ConcessionTicketViewModel, ConcessionsBarcodeScanItemTemplate>();
            Register<LoyaltyQRCodeViewModel, LoyaltyScanItemTemplate>();
            Register<GiftCardDetailViewModel, GiftCardItemTemplate>();
            Register<LoyaltyCustomerRewardMiniViewModel, CouponItemTemplate>();
        }
    }
}
