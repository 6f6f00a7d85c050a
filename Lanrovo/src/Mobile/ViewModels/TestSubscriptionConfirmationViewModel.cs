using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// The movie-club sign-up confirmation shown on the test layout of TestSubscriptionConfirmationPage:
/// same parameters, data and commands as SubscriptionConfirmationViewModel.
/// </summary>
public class TestSubscriptionConfirmationViewModel : SubscriptionConfirmationViewModel
{
    public TestSubscriptionConfirmationViewModel(ISubscriptionsClient subscriptionsClient) : base(subscriptionsClient)
    {
    }
}
