using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
    /// <summary>
    /// The named elements the code-built layout (InitializeComponent in SubscriptionConfirmationPage.xaml.cs)
    /// fills in, and the constructor that builds it.
    /// </summary>
    public partial class SubscriptionConfirmationPage
    {
        private FixedScrollview mainScroll;
        private VerticalStackLayout mainStack;
        private SignedOutUserSubscriptionTemplate SignedOutUserTemplate;
        private VerticalStackLayout welcomeStack;
        private VerticalStackLayout paymentStack;
        private VerticalStackLayout LoyaltyMessagesStack;
        private Label TotalMessageLabel;
        private VerticalStackLayout LoyaltyMessagesRepeater;
        private MFAEnableCardView MFAEnablePanel;

        public SubscriptionConfirmationPage()
        {
            InitializeComponent();
            // A binding on BindingContextProperty reads from the page's own BindingContext. The
            // panel therefore picks up the matching sub-view-model whenever ViewModel is set or
            // replaced later.
            SignedOutUserTemplate.SetBinding(BindingContextProperty, nameof(SubscriptionConfirmationViewModel.SignedOutUserViewModel));
            MFAEnablePanel.SetBinding(BindingContextProperty, nameof(SubscriptionConfirmationViewModel.MFAEnableCardViewModel));
        }
    }
}
