/*
 * Wraps one SubscriptionPlan for display in a plan list, exposing its selection state and
 * formatted price and savings text.
 */
using System;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public class SubscriptionPlanViewModel : SubscriptionsBaseViewModel
    {
        public SubscriptionPlan Plan { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            // SetProperty raises change notification only when the value actually differs.
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Puts "plus tax" on its own line above the plan's price label.
        /// </summary>
        public string PriceLabelFormatted => "plus tax" + Environment.NewLine + Plan.PriceLabel;

        public bool ShowSavingsText => Plan.SavingsAmount > decimal.Zero;

        /// <summary>
        /// Empty when there is no positive saving; otherwise the amount in currency format, such as
        /// "Save" followed by the amount.
        /// </summary>
        public string SavingsText => ShowSavingsText ? $"Save {Plan.SavingsAmount:C}" : string.Empty;

        public bool ShowBasePlanPrice => Plan.BasePlanPrice > 0;

        public SubscriptionPlanViewModel(SubscriptionPlan plan)
        {
            Plan = plan;
            // The plan the member already has starts out selected.
            IsSelected = plan.IsCurrentPlan;
        }
    }
}
