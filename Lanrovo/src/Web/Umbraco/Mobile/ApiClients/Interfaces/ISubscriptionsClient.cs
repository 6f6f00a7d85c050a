/*
 * Declares the asynchronous subscription operations: main view, membership info, confirmation by
 * long id, status, membership and plan changes, credits history and available plans. Every call
 * returns a Task of BaseResponse<T>. UseCaching is a read-write flag on the same contract.
 */
using Lanrovo.Framework.Enums.Subscriptions;
using Action = Lanrovo.Framework.Enums.Subscriptions.Action;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using System.Threading.Tasks;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces
{
    public interface ISubscriptionsClient
    {
        Task<BaseResponse<SubscriptionsMainV3>> SubscriptionsMainV3(int customerId);
        Task<BaseResponse<ManageMembershipInfo>> GetManageMembershipInfo(int customerId);
        Task<BaseResponse<SubscriptionConfirmation>> SubscriptionsConfirmation(long confirmationId);
        Task<BaseResponse<CustomerAccountStatus>> SubscriptionStatusV2(int customerId);
        /// <summary>
        /// Action is aliased to the subscriptions enum, so this parameter binds to that enum and
        /// not to System.Action.
        /// </summary>
        Task<BaseResponse<ChangeMembershipConfirmation>> ChangeMembership(int customerId, Action action);
        Task<BaseResponse<ChangePlanConfirmation>> ChangePlanConfirmation(int customerId);
        /// <summary>
        /// If the caller omits the paging arguments, the call is the same as passing skip 0, take
        /// 20 and orderDescending true. GetCreditsHistoryv2 takes only customerId.
        /// </summary>
        Task<BaseResponse<CreditsHistory>> GetCreditsHistory(int customerId, int skip = 0, int take = 20, bool orderDescending = true);
        Task<BaseResponse<ChangeMembershipConfirmation>> GetMcPauseConfirmation(int customerId);
        Task<BaseResponse<CustomerSubscriptionPlans>> GetSubscriptionPlans(int customerId);
        Task<BaseResponse<ChangePlanConfirmation>> ChangePlan(int customerId, int planType);

        Task<BaseResponse<CreditsHistoryv2>> GetCreditsHistoryv2(int customerId);
        bool UseCaching { get; set; }
    }
}
