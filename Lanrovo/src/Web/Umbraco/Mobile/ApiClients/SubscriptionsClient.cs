/*
 * Authenticated client for the subscription service. Each method builds a relative path under
 * Base/Subscriptions/ from its arguments and hands it, with a null body, to the inherited
 * InvokeMethodAsync. The result is a task of a BaseResponse wrapping the typed result. The
 * constructor sets the base path, turns caching on only when CheckCacheabilityHandler allows it
 * for this client's name, and sets CompareAccountLastChanged; these are settings held on the base
 * class.
 */
using Lanrovo.Framework.Enums.Subscriptions;
using Action = Lanrovo.Framework.Enums.Subscriptions.Action;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Threading.Tasks;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients
{

    public class SubscriptionsClient : AuthenticatedServiceClient, ISubscriptionsClient
    {

        public SubscriptionsClient()
        {
            ServiceUrl = "Base/Subscriptions/";
            // Caching is decided once, at construction, from the handler's answer for the name
            // "SubscriptionsClient".
            UseCaching = HttpServiceClient.CheckCacheabilityHandler("SubscriptionsClient");
            CompareAccountLastChanged = true;
        }


        public Task<BaseResponse<SubscriptionsMainV3>> SubscriptionsMainV3(int customerId)
        {
            return InvokeMethodAsync<SubscriptionsMainV3>(ServiceMethod.GET, $"SubscriptionsMainV3/{customerId}", null, true);
        }

        public Task<BaseResponse<ManageMembershipInfo>> GetManageMembershipInfo(int customerId)
        {
            return InvokeMethodAsync<ManageMembershipInfo>(ServiceMethod.GET, $"GetManageMembershipInfo/{customerId}",null, true);

        }

        public Task<BaseResponse<SubscriptionConfirmation>> SubscriptionsConfirmation(long confirmationId)
        {
            // The confirmation id is a long, so it can exceed the int range used for customer ids.
            return InvokeMethodAsync<SubscriptionConfirmation>(ServiceMethod.GET, $"SubscriptionsConfirmation/{confirmationId}", null, true);
        }

        public Task<BaseResponse<CustomerAccountStatus>> SubscriptionStatusV2(int customerId)
        {
            // The path segment is SubscriptionsCustomerStatusV2, not the method name.
            return InvokeMethodAsync<CustomerAccountStatus>(ServiceMethod.GET, $"SubscriptionsCustomerStatusV2/{customerId}", null, true);
        }

        public Task<BaseResponse<ChangeMembershipConfirmation>> ChangeMembership(int customerId, Action action)
        {
            // The action enum is sent as its integer value in the path; with a null body,
            // everything the server gets is in the URL.
            return InvokeMethodAsync<ChangeMembershipConfirmation>(ServiceMethod.POST, $"ChangeMembership/{customerId}/{(int)action}", null, true);
        }

        public Task<BaseResponse<ChangePlanConfirmation>> ChangePlanConfirmation(int customerId)
        {
            return InvokeMethodAsync<ChangePlanConfirmation>(ServiceMethod.GET, $"ChangePlanConfirmation/{customerId}", null, true);
        }

        public Task<BaseResponse<CreditsHistory>> GetCreditsHistory(int customerId, int skip = 0, int take = 20, bool orderDescending = true)
        {
            // Paging values go into the path in the order skip, take, flag; with the defaults the
            // path ends in 0/20/True, since a bool formats as True or False.
            return InvokeMethodAsync<CreditsHistory>(ServiceMethod.GET, $"GetCreditsHistory/{customerId}/{skip}/{take}/{orderDescending}", null, true);
        }

        public Task<BaseResponse<ChangeMembershipConfirmation>> GetMcPauseConfirmation(int customerId)
        {
            // Returns the same confirmation type as ChangeMembership, but through a GET to its own
            // path.
            return InvokeMethodAsync<ChangeMembershipConfirmation>(ServiceMethod.GET, $"GetMcPauseConfirmation/{customerId}",null, true);
        }

        public Task<BaseResponse<CustomerSubscriptionPlans>> GetSubscriptionPlans(int customerId)
        {
            return InvokeMethodAsync<CustomerSubscriptionPlans>(ServiceMethod.GET, $"GetSubscriptionPlans/{customerId}", null, true);
        }

        public Task<BaseResponse<ChangePlanConfirmation>> ChangePlan(int customerId, int planType)
        {
            // Unlike ChangeMembership, this change is sent as a GET, with the plan type as the
            // last path segment.
            return InvokeMethodAsync<ChangePlanConfirmation>(ServiceMethod.GET, $"ChangePlan/{customerId}/{planType}", null, true);
        }

        public Task<BaseResponse<CreditsHistoryv2>> GetCreditsHistoryv2(int customerId)
        {
            return InvokeMethodAsync<CreditsHistoryv2>(ServiceMethod.GET, $"GetCreditsHistoryv2/{customerId}", null, true);
        }
    }

}
