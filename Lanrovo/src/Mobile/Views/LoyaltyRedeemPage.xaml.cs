using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoyaltyRedeemPage : TalvabexContentPage<LoyaltyRedeemViewModel>
    {
        /// <summary>
        /// Binding context and view model come from the TalvabexContentPage base, not set here.
        /// </summary>
        public LoyaltyRedeemPage()
        {
            // Must run first; it builds the controls declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
