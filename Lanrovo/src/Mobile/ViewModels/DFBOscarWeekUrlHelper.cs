/*
 * Builds the address the festival passes web page loads: the web base address and the festival
 * path from settings, followed by the event id, customer id, escaped auth token, platform number,
 * theme code and a mobile-context flag.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiClients;

namespace Lanrovo.Mobile.ViewModels
{
    public static class DFBOscarWeekUrlHelper
    {
        public static string GetDFBOscarsMovieUrl(DFBOscarWeekPassesViewModel.Parameters parameters)
        {
            var url = TalvabexWebViewModel.GetAddress();
            // Light theme maps to 1. Every other theme, or no current app, maps to 2.
            int theme = App.Current?.SelectedTheme == AppTheme.Light ? 1 : 2;
            int platformId = (int)MobileApp.Instance.Platform;

            // With no token, the Token value is left empty, since an interpolated null inserts
            // nothing.
            var urlMoviesDashFest =
                $"{url}/{MobileApp.Instance.Settings.DigitalFestivalBadgesPath}" +
                $"?ContentId={parameters.SpecialEventId}" +
                $"&CustomerId={Account.Instance.CustomerID}" +
                $"&Token={AuthenticatedServiceClient.Token?.Token.EscapeData()}" +
                $"&PlatformId={platformId}" +
                $"&Theme={theme}" +
                $"&ismobileappcontext=true";
            return urlMoviesDashFest;
        }
    }
}
