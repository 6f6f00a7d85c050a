/*
 * Base view model for screens that carry the subscription tier progress message from the signed-in
 * account's status. The message is read afresh from Account.Instance on each access. The
 * constructor copies its title and description into the header and detail texts only once.
 * Subclasses can replace those texts through the protected setters, which raise change
 * notification.
 */
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.Utilities;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public class TalvabexPlatinumGradientViewModel : TalvabexViewModel
    {
        private string detailMessageText;
        private string headerMessageText;

        public Message? MCPSubscriptionsTierProgressMessage
            => Account.Instance?.CustomerAcctStatus?.SubscriptionsTierProgressMessage ?? null;

        /// <summary>
        /// Needs IsMCPEligible and a message whose title and description are both non-blank; a
        /// missing account or status yields a null message and so false.
        /// </summary>
        public bool ShowMCPEligibility
        {
            get
            {
                bool retVal = false;

                if (IsMCPEligible && MCPSubscriptionsTierProgressMessage != null)
                {
                    if (!string.IsNullOrWhiteSpace(MCPSubscriptionsTierProgressMessage?.Title)
                        && !string.IsNullOrWhiteSpace(MCPSubscriptionsTierProgressMessage?.Description))
                    {
                        retVal = true;
                    }
                }

                return retVal;
            }
        }

        public string DetailMessageText
        {
            get => detailMessageText;
            protected set
            {
                detailMessageText = value;
                RaisePropertyChanged(nameof(DetailMessageText));
            }
        }

        public string HeaderMessageText
        {
            get => headerMessageText;
            protected set
            {
                headerMessageText = value;
                RaisePropertyChanged(nameof(HeaderMessageText));
            }
        }

        public TalvabexPlatinumGradientViewModel()
            : base()
        {
            TryAgainHeaderText = "Unable to download upcoming showtimes";
            TryAgainHelpText = "Make sure you have a valid connection. Pull to refresh or tap Try Again";
            // With no account status both texts start as null.
            DetailMessageText = MCPSubscriptionsTierProgressMessage?.Description;
            HeaderMessageText = MCPSubscriptionsTierProgressMessage?.Title;
        }
    }
}
