/*
 * Wraps one ticket price as a line item with a count that the user raises or lowers, kept between
 * zero and a maximum. Price is the discount price when there is one and the original price
 * otherwise, and Total is Count times Price. A change to Count also raises change notifications
 * for Total and both can-change flags.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class BuyTicketsLineItemViewModel : TalvabexViewModel
    {
        public BuyTicketsLineItemViewModel(TicketPricev2 priceInfo)
        {
            // Every derived property reads PriceInfo, so a null price is rejected here rather than
            // failing later.
            if (priceInfo == null)
            {
                throw new Exception("priceInfo can not be null.");
            }

            PriceInfo = priceInfo;
        }

        public TicketPricev2 PriceInfo { get; protected set; }
        public string Name => PriceInfo.Name;
        public string FormattedOriginalPrice => $"{PriceInfo.OriginalPrice:C2}";
        public decimal OriginalPrice => PriceInfo.OriginalPrice;
        public string FormattedPrice => $"{Price:C2}";
        public decimal? DiscountPrice => PriceInfo.DiscountPrice;
        /// <summary>
        /// Example: an original price of 12.50 with a discount of 9.00 gives Price 9.00, and
        /// ShowOriginalPrice becomes true.
        /// </summary>
        public decimal Price => (PriceInfo.DiscountPrice != null) ? PriceInfo.DiscountPrice.Value : PriceInfo.OriginalPrice;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(CanIncrementCount))]
        [NotifyPropertyChangedFor(nameof(CanDecrementCount))]
        [NotifyPropertyChangedFor(nameof(Total))]
        int _count;

        [ObservableProperty]
        private int _availableTickets;

        [ObservableProperty]
        private bool _isVR;

        public decimal Total => Count * Price;
        public bool ShowOriginalPrice => PriceInfo.DiscountPrice != null;

        /// <summary>
        /// MaxTickets is AvailableTickets when IsVR is set and 10 otherwise.
        /// </summary>
        public int MaxTickets
        {
            get
            {
                if (IsVR)
                {
                    return AvailableTickets;
                }
                else
                {
                    return 10;
                }
            }
        }

        [RelayCommand()]
        void IncrementCount()
        {
            // If Count is already at or above the maximum, for example Count 5 after
            // AvailableTickets drops to 3, the else branch sets Count back to 3.
            if (Count < MaxTickets)
            {
                Count++;
            }
            else
            {
                Count = MaxTickets;
            }
        }
        public bool CanIncrementCount => Count < MaxTickets;

        [RelayCommand()]
        void DecrementCoun()
        {
            // The else branch also resets a negative Count to zero.
            if (Count > 0)
            {
                Count--;
            }
            else
            {
                Count = 0;
            }
        }
        public bool CanDecrementCount => Count > 0;
    }
}
