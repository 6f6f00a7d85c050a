using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class DelayBillingPage : TalvabexContentPage<DelayBillingViewModel>
    {
        /// <summary>
        /// Page state comes from DelayBillingViewModel via the TalvabexContentPage base.
        /// </summary>
        public DelayBillingPage()
        {
            // Loads the XAML layout.
            InitializeComponent();
        }
    }
}
