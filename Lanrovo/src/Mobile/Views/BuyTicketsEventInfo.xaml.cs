namespace Lanrovo.Mobile.Views
{
    public partial class BuyTicketsEventInfo : ContentView
    {
        public BuyTicketsEventInfo()
        {
            // Loads the view's XAML-defined controls, so named elements are usable only after this
            // call.
            InitializeComponent();
        }
    }
}
