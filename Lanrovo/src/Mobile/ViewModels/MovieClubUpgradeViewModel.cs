/*
 * Shows the benefits of the MovieClub program and lets the signed-in customer upgrade to it.
 * Prepare must run before Initialize, because Initialize reads the benefits list from the
 * SubscriptionsMainViewModel that Prepare stores. The upgrade command sends one ChangeMembership
 * request with Action.Upgrade. When the request succeeds, the command refreshes the account, opens
 * a confirmation page with the server response, broadcasts a membership-changed message and closes
 * this page.
 */
using Lanrovo.Framework.Enums.Customer;
using Lanrovo.Framework.Enums.Subscriptions;
using Lanrovo.Mobile.Enums;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using Action = Lanrovo.Framework.Enums.Subscriptions.Action;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class MovieClubUpgradeViewModel : TalvabexViewModel<MovieClubUpgradeViewModel.MovieClubUpgradeViewModelParameters>
    {
        private readonly ISubscriptionsClient _subscriptionsClient;
        public MovieClubUpgradeViewModel(ISubscriptionsClient subscriptionsClient)
        {
            _subscriptionsClient = subscriptionsClient;
        }

        /// <summary>
        /// If Prepare got a null parameter, _vm is still null here, so the benefit query throws.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            // The flag stays false while ProgramBenefits is rebuilt and turns true only after
            // every title is added.
            IsInitialized = false;

            HeaderText = "Upgrade to Movie Club";
            ProgramBenefits = new();
            MakeThreadSafe(ProgramBenefits);
            // The loop flattens the titles of every MovieClub entry in list order and skips
            // entries for other programs. For example, entries with 2 and 3 titles give 5 items,
            // and duplicate titles are kept.
            foreach (Benefits benefit in _vm.BenefitsList.Where(b => b.Program == Program.MovieClub))
            {
                foreach (string itemTitle in benefit.CurrentSubscriptionBenefits)
                {
                    ProgramBenefits.Add(itemTitle);
                }
            }

            IsInitialized = true;
        }

        public class Model
        {
            public Microsoft.Maui.Graphics.Color Color { get; set; }
            public string Text { get; set; }
        }

        private SubscriptionsMainViewModel _vm;
        private Program _program;

        [ObservableProperty]
        private string _headerText;

        [ObservableProperty]
        private string _detailsText;

        [ObservableProperty]
        private ObservableCollection<string> _programBenefits;

        public override void Prepare(MovieClubUpgradeViewModelParameters parameter)
        {
            // A null parameter leaves _vm and _program at their current values.
            if (parameter != null)
            {
                _vm = parameter.VM;
                _program = parameter.Program;
            }
        }

        [RelayCommand]
        private async Task MovieClubUpgrade()
        {
            // IsBusy is set before the try block, so the finally block clears it on every path,
            // including the early return after a successful upgrade.
            IsBusy = true;

            try
            {
                ShowProgress("Upgrading ...");
                // The customer id comes from the shared Account singleton, not from the parameters
                // passed to Prepare.
                var response = await _subscriptionsClient.ChangeMembership(Account.Instance.Customer.Id, Action.Upgrade);
                DismissProgress();

                // When Success is false, the alert is shown and the page stays open so the user
                // can try again.
                if (response.Data.Success)
                {
                    // Update account subscription status
                    await Account.Instance.RefreshSubscriptionStatus();

                    // The confirmation page gets the whole response as a JSON string, together
                    // with the action, so it can show what changed.
                    await this.Navigate<SubscriptionChangeConfirmationViewModel, SubscriptionChangeConfirmationViewModel.Parameters>(new()
                    {
                        ConfirmationJson = JsonConvert.SerializeObject(response.Data),
                        Action = Action.Upgrade
                    });

                    // Update Account Summary data to reflect any benefits that might have changed with the program
                    await Account.Instance.RefreshAccountSummary();

                    // Other view models registered on the default messenger hear about the change
                    // without holding a reference to this page.
                    WeakReferenceMessenger.Default.Send(new Messages.SubscriptionMembershipChangedMessage(true));

                    // This page closes after the confirmation page has opened. The return skips
                    // the alert branch, and the finally block still runs.
                    await Close();
                    return;
                }
                else
                {
                    ShowAlert("Unable to upgrade.", "There was a problem while upgrading your membership.", "OK");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the request, the refreshes or the navigation lands here. It
                // is reported with the customer's program display name attached.
                HandleException(ex, "Error Upgrading to Movie Club " + this.CustomerProgramDisplayName);
            }
            finally
            {
                IsBusy = false;
                DismissProgress();
            }
        }

        public class MovieClubUpgradeViewModelParameters
        {
            public SubscriptionsMainViewModel VM { get; set; }
            public Program Program { get; set; }

            public MovieClubUpgradeViewModelParameters(SubscriptionsMainViewModel vm, Program program)
            {
                VM = vm;
                Program = program;
            }
        }
    }
}
