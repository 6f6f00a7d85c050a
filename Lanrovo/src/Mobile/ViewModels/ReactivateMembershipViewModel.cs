/*
 * Decides what the membership reactivation screen shows. It uses the account status, the
 * subscription view model's cancellation texts and the dashboard's pass count. Data loads when
 * Initialize runs, again on each RefreshMessage, and again after a successful reactivation. Stop
 * drops the message registration. The savings header and detail texts are fixed when the object is
 * built and are not reloaded.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Framework.Enums.Customer;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Utilities;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels;

public partial class ReactivateMembershipViewModel : TalvabexViewModel
{
   // Properties -----------------------
   [ObservableProperty]
   bool _showReactivationPanel;

   [ObservableProperty]
   bool _showCreditsPanel;

   [ObservableProperty]
   int _currentCredits;

   [ObservableProperty]
   string _expiringMembershipMessage;

   public bool ShowSavingsPanel { get; }

   public SubscriptionsMainViewModel SubscriptionsMainVM { get; }

   /// <summary>
   /// Read from the account singleton on every access; this class raises no change notification for
   /// it.
   /// </summary>
   public bool ShowMCLiteBenefitsPanel {
      get {
         return Account.Instance.CustomerAcctStatus.Program == Program.MovieClubLite;
      }
   }

   /// <summary>
   /// HeaderText and DetailText are set only when the savings section is shown; otherwise they stay
   /// null.
   /// </summary>
   public string HeaderText { get; }

   public string DetailText { get; }

   private readonly AccountDashboardViewModel _dashboardVM;

   // Constructors -----------------------
   public ReactivateMembershipViewModel(SubscriptionsMainViewModel subscriptionsMainViewModel, ICommand tryAgainCommand) {
      // The dashboard view model is resolved once, and its PassesAvailable value supplies the
      // credit count.
      _dashboardVM = ServiceHelper.GetService<AccountDashboardViewModel>();

      TryAgainCommand = tryAgainCommand;
      ShowTryAgain = subscriptionsMainViewModel.ShowTryAgain;
      ShowSavingsPanel = subscriptionsMainViewModel.ShowSavingsSection;

      if (ShowSavingsPanel) {
         HeaderText = subscriptionsMainViewModel.CumulativeSavingsHeaderText;
         DetailText = subscriptionsMainViewModel.CumulativeSavingsDetailText;
      }

      SubscriptionsMainVM = subscriptionsMainViewModel;
      // The handler stays registered until Stop, so every RefreshMessage reloads the panel data.
      WeakReferenceMessenger.Default.Register<RefreshMessage>(this, (r, msg) => {
         InitializeData();
      });
   }

   // Methods -----------------------
   public override Task Initialize() {
      // this is the entry point to the VM
      InitializeData();
      IsInitialized = true;
      return Task.CompletedTask;
   }

   public override void Stop() {
      base.Stop();

      // Unregister all messaging so this doesn't get called multiple times
      WeakReferenceMessenger.Default.UnregisterAll(this);
   }

   // Helper methods -----------------------
   private void InitializeData() {
      // When reactivation is not allowed, nothing below runs, and the earlier message and credit
      // values stay as they were.
      ShowReactivationPanel = Account.Instance.CustomerAcctStatus.CanReactivate;

      if (ShowReactivationPanel) {
         IsBusy = true;
         try {
            if (SubscriptionsMainVM != null) {
               ExpiringMembershipMessage = SubscriptionsMainVM.CancelBenefitsText;

               // Non-blank credit text replaces the benefits text, so credit wording takes
               // priority.
               if (!string.IsNullOrWhiteSpace(SubscriptionsMainVM.CancelCreditText)) {
                  ExpiringMembershipMessage = SubscriptionsMainVM.CancelCreditText;
               }
            }

            // If there are passes left, show the remaining passes.
            if (_dashboardVM.PassesAvailable.HasValue && _dashboardVM.PassesAvailable.Value > 0) {
               ShowCreditsPanel = true;
               CurrentCredits = _dashboardVM.PassesAvailable.Value;
            }
         } catch (Exception) {
            // The panel is hidden before rethrowing, so a failed load does not leave it visible.
            ShowReactivationPanel = false;
            throw;
         } finally {
            // Runs on both success and failure, so the busy state is always cleared.
            IsBusy = false;
         }
      }
   }

   [RelayCommand]
   async Task ReactivateMembership() {
      // Data is reloaded only when the helper reports success.
      if (await SubscriptionsMainVM.ReactivateMembershipHelper()) {
         InitializeData();
      }
   }

   [RelayCommand]
   void NavigateToView() {
      SetActiveTab(MainPageTab.Movies);
   }
}
