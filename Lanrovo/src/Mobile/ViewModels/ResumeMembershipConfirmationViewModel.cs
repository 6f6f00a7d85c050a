/*
 * Asks the customer to confirm resuming the MovieClub membership. The benefit list, the prices and
 * the resume logic all come from the SubscriptionsMainViewModel passed to Prepare. On Resume, the
 * work is handed to that view model's ResumeMembershipHelper, this page closes, and the
 * welcome-back flow starts only if the helper reported success.
 */
using Lanrovo.Mobile.Extensions;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class ResumeMembershipConfirmationViewModel : TalvabexViewModel<ResumeMembershipConfirmationViewModel.Parameters>
    {
        private SubscriptionsMainViewModel _subscriptionsMain;

        public ResumeMembershipConfirmationViewModel()
        {
            Title = "Resume Membership";
        }

        [RelayCommand]
        private async Task Resume()
        {
            bool success = await _subscriptionsMain.ResumeMembershipHelper();
            // The page closes whatever the result, so a failed resume just returns the user to the
            // previous screen.
            await Close();

            if (success)
            {
                await _subscriptionsMain.ResumeWelcomeBack();
            }
        }

        [RelayCommand]
        private async Task Cancel()
        {
            await Close();
        }

        public override void Prepare(Parameters parameter)
        {
            // The parameter is not null-checked. A null parameter throws here, and every later
            // member depends on _subscriptionsMain.
            _subscriptionsMain = parameter.SubscriptionsMain;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            var items = new ObservableCollection<string>();
            MakeThreadSafe(items);

            // First throws InvalidOperationException if no MovieClub entry exists. Only the first
            // matching entry's titles are used.
            foreach (var item in _subscriptionsMain.BenefitsList.First(b => b.Program == Framework.Enums.Customer.Program.MovieClub).CurrentSubscriptionBenefits)
            {
                items.Add(item);
            }
            ProgramBenefits = items;
            // ProgramBenefits has a plain private setter, so the binding is told about the new
            // collection by hand.
            RaisePropertyChanged(nameof(ProgramBenefits));
        }

        public string HeaderText => "Resume Membership";
        public string DetailsText
        {
            get
            {
                // AddMonths clamps to the end of the shorter month, so January 31 gives February
                // 28 or 29.
                DateTime nextBillingDate = DateTime.Today.AddMonths(1);

                // The C format shows the price in the current culture's currency.
                return $"Resume your membership to receive your Movie Club benefits." +
                $" You'll be charged {_subscriptionsMain.MovieClubPrice:C} + tax today" +
                $" and your next billing date will be {nextBillingDate.FormatDate()}.";
            }
        }

        public ObservableCollection<string> ProgramBenefits { get; private set; }
        public string ChargeText => $"You'll be charged {_subscriptionsMain.MovieClubPrice:C} + tax today.";

        public class Parameters
        {
            public Parameters(SubscriptionsMainViewModel subscriptionsMainViewModel)
            {
                SubscriptionsMain = subscriptionsMainViewModel;
            }

            public SubscriptionsMainViewModel SubscriptionsMain { get; }
        }
    }
}
