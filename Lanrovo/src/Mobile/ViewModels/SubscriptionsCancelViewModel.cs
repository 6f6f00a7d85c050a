/*
 * Runs the subscription cancel screen, which is a web view whose URL comes from the base class,
 * and reacts to completion commands for changing plan, pausing or cancelling. Each command closes
 * this screen. The change-plan and pause commands first open a confirmation screen, refresh the
 * shared account state and broadcast a membership-changed message. The cancel command broadcasts a
 * cancellation message and records a tracking event. Prepare stores the main subscriptions view
 * model passed in by navigation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lanrovo.Framework.Enums.Subscriptions;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.Services.Teal;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using Tealium.Common.Models;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class SubscriptionsCancelViewModel : SubscriptionsBaseViewModel, ITalvabexViewModel<SubscriptionsCancelViewModel.Parameters>
    {
        private SubscriptionsMainViewModel _subscriptionsMainViewModel;
        private readonly ISubscriptionsClient _subscriptionsClient;

        /// <summary>
        /// Recomputed by the base helper on every read rather than cached.
        /// </summary>
        public override string WebViewUrl => GetCancelUrlWithCustomerQueryStringParms();

        public SubscriptionsCancelViewModel(ISubscriptionsClient subscriptionsClient)
        {
            _subscriptionsClient = subscriptionsClient;
            Title = ProgramName + " Cancel";
        }

        [RelayCommand]
        private async Task ChangeMembershipComplete()
        {
            try
            {
                // Keyed on the signed-in customer's Id; if the call throws or Success is false,
                // the navigation, refreshes and message below are all skipped.
                var changePlanConfirmation = await _subscriptionsClient.ChangePlanConfirmation(Account.Instance.Customer.Id);
                if (changePlanConfirmation.Data.Success)
                {
                    // The whole response Data goes to the confirmation screen as a JSON string
                    // parameter, and the refreshes run only after this navigation completes.
                    await Navigate<SubscriptionChangePlanConfirmationViewModel, SubscriptionChangePlanConfirmationViewModel.Parameters>(new SubscriptionChangePlanConfirmationViewModel.Parameters()
                    {
                        ConfirmationJson = JsonConvert.SerializeObject(changePlanConfirmation.Data)
                    }, true);
                    await Account.Instance.RefreshSubscriptionStatus();
                    await Account.Instance.RefreshAccountSummary();
                    // true marks a plan change, while the pause command sends false, so listeners
                    // can tell the two apart.
                    WeakReferenceMessenger.Default.Send(new SubscriptionMembershipChangedMessage(true));
                }
                else
                {
                    ShowAlert("Unable to change plan.", "There was a problem while changing your membership plan.", "OK");
                }
            }
            catch (Exception e)
            {
                HandleException(e, "Error changing plan");
            }
            finally
            {
                // Because this is in finally, the screen closes after success, after the failure
                // alert and after an exception alike.
                await Close();
            }
        }

        [RelayCommand]
        private async Task PauseSubscriptionComplete()
        {
            try
            {
                await Navigate<SubscriptionPauseConfirmationViewModel, SubscriptionPauseConfirmationViewModel.Parameters>(new SubscriptionPauseConfirmationViewModel.Parameters()
                {
                    LoadDataFromService = true
                }, true);
                // Unlike the change-plan command, Close sits inside the try, so an exception
                // leaves this screen open after HandleException runs.
                await Account.Instance.RefreshSubscriptionStatus();
                WeakReferenceMessenger.Default.Send(new SubscriptionMembershipChangedMessage(false));
                await Close();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        public void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                // A null parameter leaves any previously stored view model in place.
                _subscriptionsMainViewModel = parameter.VM;
            }
        }

        public class Parameters
        {
            public SubscriptionsMainViewModel VM { get; set; }
            public Parameters(SubscriptionsMainViewModel vm)
            {
                VM = vm;
            }
        }

        [RelayCommand]
        private async Task CancelMembershipComplete()
        {
            // The screen closes first; if Close throws, the message and the mc_cancel event (sent
            // with no properties) do not go out.
            await Close();
            WeakReferenceMessenger.Default.Send(new SubscriptionCanceledMessage());
            TealiumService.TrackEvent("mc_cancel", new Dictionary<string, object>());
        }
    }
}
