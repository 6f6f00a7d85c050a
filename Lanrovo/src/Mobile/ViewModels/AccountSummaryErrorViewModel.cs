/*
 * Shows a try-again view for the account dashboard when some account data fails to load, with an
 * empty header and fixed help text, and passes the retry command to its base.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using System.Reflection.Metadata;
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public class AccountSummaryErrorViewModel : TryAgainViewModel
    {
        public AccountSummaryErrorViewModel(AccountDashboardViewModel dashboardViewModel, ICommand tryAgainCommand)
            : base(dashboardViewModel, tryAgainCommand)
        {
            TryAgainHeaderText = string.Empty;
            TryAgainHelpText = "Some account information failed to download";
        }
    }
}
