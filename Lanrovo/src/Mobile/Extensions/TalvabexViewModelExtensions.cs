/*
 * Decides whether the customer must see an agreement prompt or an app-tracking-transparency prompt
 * and, when one is needed, opens the matching view model with the caller's RequestedBy and
 * completion handler. Both methods can wrap the check in a progress indicator that is dismissed in
 * a finally block, so it closes even if the check or navigation throws. The returned flag tells
 * the caller whether a prompt was opened.
 */
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System;
using System.Threading.Tasks;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.Extensions
{
    public static class TalvabexViewModelExtensions
    {
        public static async Task<bool> IsAgreementRequired(this TalvabexViewModel viewModel, bool showProgress = false, Func<Task> completionHandler = null)
        {
            // Get the last observed terms & conditions state and whether or not 
            // the customer should be prompted.

            if (viewModel.ModalNavigationExists)
            {
                viewModel.Tracer.TraceWarn(viewModel.GetType().Name, "*** Not displaying agreement prompt because another modal is already being displayed and the navigation service does not support nested modal workflows ***");
                return false;
            }

            // The early return above sits outside this try, so in that case no progress indicator
            // is shown or dismissed.
            try
            {
                if (showProgress)
                {
                    viewModel.ShowProgress();
                }
                var shouldPrompt = await Account.Instance.IsAgreementRequiredAfterRenew();
                if (shouldPrompt)
                {
                    // Only this path is guarded by ModalNavigationExists, because it navigates
                    // modally; the tracking prompt goes through SetMainPage instead.
                    await viewModel.NavigateModal<AgreementViewModel, AgreementViewModel.Parameter>(new AgreementViewModel.Parameter
                    {
                        RequestedBy = viewModel.RequestedBy,
                        CompletionHandler = completionHandler
                    }, false);
                }
                return shouldPrompt;
            }
            finally
            {
                if (showProgress)
                {
                    viewModel.DismissProgress();
                }
            }
        }

        public static async Task<bool> IsAppTrackingTransparencyRequired(this TalvabexViewModel viewModel,
            IDataPrivacyMgr dataPrivacyMgr, bool showProgress = false, Func<Task> completionHandler = null)
        {
            try
            {
                if (showProgress)
                {
                    viewModel.ShowProgress();
                }

                // This check is synchronous; only the navigation that follows is awaited.
                var shouldPrompt = dataPrivacyMgr.ShouldShowAppTrackingTransparencyPrompt();

                if (shouldPrompt)
                {
                    await viewModel.SetMainPage<AppTrackingTransparencyViewModel, AppTrackingTransparencyViewModel.Parameter>(new AppTrackingTransparencyViewModel.Parameter
                    {
                        RequestedBy = viewModel.RequestedBy,
                        CompletionHandler = completionHandler
                    }, false);
                }

                return shouldPrompt;
            }
            finally
            {
                if (showProgress)
                {
                    viewModel.DismissProgress();
                }
            }
        }
    }
}
