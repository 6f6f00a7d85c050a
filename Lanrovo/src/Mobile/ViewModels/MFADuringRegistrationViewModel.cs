/*
 * Offers two-factor enrollment right after account creation, exposing fixed display texts for the
 * screen. ManageMFAEnrollment enrolls the current customer through Account.Instance.EnrollMFA. On
 * success it closes this screen and opens MFAVerifyViewModel in enrollment mode, with a completion
 * callback that shows MFAConfirmationViewModel without the manage-devices button. A false result
 * or an exception shows the same alert, and exceptions are logged as well. ExploreMovieRewards
 * clears navigation to the root and selects the Rewards tab, while MFAFaq opens the FAQ list
 * filtered to the MFA category.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Mobile.Enums;
using Mopups.Services;
using Lanrovo.Mobile.Views;
using Microsoft.Extensions.DependencyInjection;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class MFADuringRegistrationViewModel : TalvabexViewModel
    {
        public MFADuringRegistrationViewModel()
        {
        }

        /// <summary>
        /// Set to true just before either command that leaves this screen does so; nothing in this
        /// class sets it back to false.
        /// </summary>
        [ObservableProperty]
        private bool _hasBackButton;

        public string TopMessageText { get => "Enable two-factor authentication"; }
        public string SecurityMessageText { get => "Add a layer of security to your account."; }
        public string LearnMoreCTA { get => "Learn More"; }
        public string TWOFAButtonText { get => "Yes, Enable 2FA"; }

        public string WelcomeText { get => "Welcome to Lanrovo Movie Rewards"; }
        public string ThanksText { get => "Thanks for joining, Movie Fan!"; }
        public string AccountCreatedText { get => "Your account was successfully created."; }
        public string MovieRewardsButtonText { get => "Explore Movie Rewards"; }


        [RelayCommand]
        async Task MFAFaq()
        {
            await this.Navigate<FAQListViewModel, FAQListViewModel.Parameters>(new FAQListViewModel.Parameters()
            {
                Category = FAQListViewModel.FaqCategory.MFA
            },
            true);
        }

        [RelayCommand]
        public async Task ExploreMovieRewards()
        {
            HasBackButton = true;
            await ClearToRoot();
            SetActiveTab(MainPageTab.Rewards);
        }


        [RelayCommand]
        async Task ManageMFAEnrollment()
        {
            try
            {
                IsBusy = true;
                // A null Customer makes this line throw, and the exception is reported through the
                // catch block with the same enrollment alert.
                if(await Account.Instance.EnrollMFA(Account.Instance.Customer.Id))
                {
                    // Pass the condition through the Parameter object 
                    var verifyMFAViewModelParameters = new MFAVerifyViewModel.Parameters()
                    {
                        verifyMode = MFAVerifyMode.DuringEnrollment,
                        CompletionHandler = async () =>
                        {
                            // The callback captures this instance, which has already been closed
                            // by the time verification is started below.
                            await this.Navigate<MFAConfirmationViewModel, MFAConfirmationViewModel.Parameters> (new MFAConfirmationViewModel.Parameters()
                            {
                                ShowManageDevicesButton = false
                            },
                            true);
                        }
                    };

                    HasBackButton = true;
                    
                    // Close comes before Navigate, so the verify screen is opened from this view
                    // model after its own page has been closed.
                    await Close();
                    await this.Navigate<MFAVerifyViewModel, MFAVerifyViewModel.Parameters>(verifyMFAViewModelParameters, true);
                }
                else
                {
                    string title = "Error Enrolling";
                    string message = "Error enrolling in Two-Factor Authentication. Please try again.";
                    string buttonText = "OK";
                    ShowAlert(title, message, buttonText);
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);

                string title = "Error Enrolling";
                string message = "Error enrolling in Two-Factor Authentication. Please try again.";
                string buttonText = "OK";
                ShowAlert(title, message, buttonText);
            }
            finally
            {
                // The finally block clears IsBusy on every path, including after an alert or a
                // caught exception.
                IsBusy = false;
            }
        }
    }
}
