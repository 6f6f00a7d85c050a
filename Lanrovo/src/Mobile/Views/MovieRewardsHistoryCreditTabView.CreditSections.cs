/*
 * Builds the credit history layout in code as nested vertical stacks, with text, visibility, item
 * lists and commands bound by path strings to the binding context. A no-credits message comes
 * first, then upcoming, available, used and expired sections made by one shared helper. The
 * available, used and expired sections each get a load-more button, and only the available section
 * gets a busy spinner.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovieRewardsHistoryCreditTabView : TalvabexContentView<MovieRewardsHistoryCreditViewModel>
    {
        private View CreateCreditHistoryLayout()
        {
            var messageTitle = new Label();
            messageTitle.SetBinding(Label.TextProperty, "CreditHistoryMessage.Title");

            var messageDescription = new Label();
            messageDescription.SetBinding(Label.TextProperty, "CreditHistoryMessage.Description");

            var upgradeButton = new Button();
            // Both bindings go through the nested SubscriptionsMainVM path, so the upgrade
            // button's visibility and command come from that object rather than from the context's
            // own properties.
            upgradeButton.SetBinding(VisualElement.IsVisibleProperty, "SubscriptionsMainVM.ShowUpgradeButton");
            upgradeButton.SetBinding(Button.CommandProperty, "SubscriptionsMainVM.ChangeMembershipCommand");

            var noCreditsMessage = new VerticalStackLayout
            {
                Children = { messageTitle, messageDescription, upgradeButton }
            };
            noCreditsMessage.SetBinding(VisualElement.IsVisibleProperty, "ShowNoCreditsMessage");

            var upcomingSection = CreateCreditSection("ShowUpcomingCredits", "UpcomingCreditsSectionHeader", "UpcomingCreditItems");

            var availableSection = CreateCreditSection("ShowAvailableCredits", "AvailableCreditsSectionHeader", "AvailableCreditItems");
            // The spinner is added after the header and items, so it shows below the available
            // list.
            var busyIndicator = new ActivityIndicator();
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            // Children added to a section sit inside it, so they are hidden whenever the section's
            // own visibility binding is false, whatever their own bindings say.
            availableSection.Children.Add(busyIndicator);
            availableSection.Children.Add(CreateLoadMoreButton("ShowAvailLoadMore", "LoadMoreAvailableCreditsCommand"));

            var usedSection = CreateCreditSection("ShowUsedCredits", "UsedCreditsSectionHeader", "UsedCreditItems");
            usedSection.Children.Add(CreateLoadMoreButton("ShowUsedLoadMore", "LoadMoreUsedCreditsCommand"));

            var expiredSection = CreateCreditSection("ShowExpiredCredits", "ExpiredCreditsSectionHeader", "ExpiredCreditItems");
            expiredSection.Children.Add(CreateLoadMoreButton("ShowExpiredLoadMore", "LoadMoreExpiredCreditsCommand"));

            // The order of these children sets the order on screen, from the no-credits message
            // down to expired credits.
            return new VerticalStackLayout
            {
                Children = { noCreditsMessage, upcomingSection, availableSection, usedSection, expiredSection }
            };
        }

        /// <summary>
        /// The three arguments are binding paths; for example, "ShowUsedCredits" drives the
        /// section's IsVisible.
        /// </summary>
        private static VerticalStackLayout CreateCreditSection(string visibleProperty, string headerProperty, string itemsProperty)
        {
            var header = new Label();
            header.SetBinding(Label.TextProperty, headerProperty);

            var items = new VerticalStackLayout();
            // BindableLayout makes the stack add one child for each item in the bound collection.
            items.SetBinding(BindableLayout.ItemsSourceProperty, itemsProperty);

            var section = new VerticalStackLayout
            {
                Children = { header, items }
            };
            section.SetBinding(VisualElement.IsVisibleProperty, visibleProperty);
            return section;
        }

        private static Button CreateLoadMoreButton(string visibleProperty, string commandProperty)
        {
            var loadMoreButton = new Button();
            loadMoreButton.SetBinding(VisualElement.IsVisibleProperty, visibleProperty);
            loadMoreButton.SetBinding(Button.CommandProperty, commandProperty);
            return loadMoreButton;
        }
    }
}
