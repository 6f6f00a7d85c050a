/*
 * Shows a rewards tier's progress with two tabs and an arc. Each time the binding context becomes
 * a MovieRewardsTierProgressViewModel, the tabs are shaded and the arc is animated from
 * PendingProgress to CurrentProgress. Tapping a tab stores its number in the view model and
 * repeats that setup, so the arc animation plays again.
 */
using Lanrovo.Mobile.ViewModels;
using CommunityToolkit.Maui;
using FFImageLoading;

namespace Lanrovo.Mobile.Views
{
    public partial class MovieRewardsTierProgressView: TalvabexContentView<MovieRewardsTierProgressViewModel>
    {

        public MovieRewardsTierProgressView()
        {
            InitializeComponent();

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // An `as` cast gives null when the new context is of another type or was cleared, and
            // setup is then skipped.
            ViewModel = BindingContext as MovieRewardsTierProgressViewModel;
            if(ViewModel != null)
            {
                SetupView();
            }
        }

        private void SetupView()
        {
            ShadeTabs();
            // ShadeTabs runs first, so the tab colours already match SelectedTab while the arc
            // animates.
            ArcProgressControl.ProgressAllTo(ViewModel.PendingProgress, ViewModel.CurrentProgress, 1000, Easing.CubicInOut);
        }

        private void Tab1_Tapped(object sender, EventArgs args)
        {
            ViewModel.SelectedTab = 1;
            SetupView();
        }

        private void Tab2_Tapped(object sender, EventArgs args)
        {
            ViewModel.SelectedTab = 2;
            SetupView();
        }

        private void ShadeTabs()
        {
            // Any SelectedTab other than 1 shades the tabs as though tab 2 were selected.
            if (ViewModel.SelectedTab == 1)
            {
                // Each call gives a light-theme colour and then a dark-theme colour; the selected
                // tab uses the card background and the other uses the separator colour or
                // darkBlack.
                Tab1.SetAppThemeColor(BackgroundColorProperty, (Color)App.Current.NamedResources.cardBackgroundColor_1, (Color)App.Current.NamedResources.cardBackgroundColor_2);
                Tab2.SetAppThemeColor(BackgroundColorProperty, (Color)App.Current.NamedResources.separatorColor_1, (Color)App.Current.NamedResources.darkBlack);
            }
            else
            {
                Tab2.SetAppThemeColor(BackgroundColorProperty, (Color)App.Current.NamedResources.cardBackgroundColor_1, (Color)App.Current.NamedResources.cardBackgroundColor_2);
                Tab1.SetAppThemeColor(BackgroundColorProperty, (Color)App.Current.NamedResources.separatorColor_1, (Color)App.Current.NamedResources.darkBlack);
            }
        }

    }
}
