using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class LoyaltyShippingReviewPage : TalvabexContentPage<LoyaltyShippingReviewViewModel>
    {
        /// <summary>
        /// Bindings come from LoyaltyShippingReviewViewModel through the TalvabexContentPage
        /// generic base.
        /// </summary>
        public LoyaltyShippingReviewPage()
        {
            // Must run first so the XAML-named controls exist before use.
            InitializeComponent();
        }
    }
}
