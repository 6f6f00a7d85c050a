/*
 * Each method hands an HTTP verb, a relative path and a request object to the inherited
 * InvokeMethodAsync, and returns the reply typed as the matching response class. The constructor
 * prepares the instance: it takes the base address and API key value from
 * MobileApp.Instance.AppEnvironment, sets the key name, then applies default headers. All calls
 * are POSTs that pass the request object, except GetMessagesAsync, a GET that puts its inputs into
 * the path.
 */
using Lanrovo.Mobile.Services.Iterable.Requests;
using Lanrovo.Mobile.Services.Iterable.Responses;

namespace Lanrovo.Mobile.Services.Iterable
{
    /// <summary>
    /// The transport comes from TalvabexThirdPartyServiceClient; this class holds only
    /// configuration and paths.
    /// </summary>
    public class IterableServiceClient : TalvabexThirdPartyServiceClient
    {
        #region Constructor

        public IterableServiceClient()
        {
            ServiceAddress = MobileApp.Instance.AppEnvironment.BaseServiceUrl;
            APIKeyName = "API_Key";
            APIKeyValue = MobileApp.Instance.AppEnvironment.IterableKey;
            // Called only after ServiceAddress, APIKeyName and APIKeyValue are assigned, so
            // anything it reads from them is already filled.
            SetDefaultRequestHeaders();
        }

        #endregion

        #region Methods
        public async Task<RegisterDeviceResponse> RegisterDeviceAsync(RegisterDeviceRequest request)
        {
            // The response types for the POST calls here add no fields of their own, so callers
            // can inspect only Code, Msg and Params.
            return await InvokeMethodAsync<RegisterDeviceResponse>(ServiceMethod.POST, "api/users/registerDeviceToken", request);
        }

        public async Task<TrackEventResponse> TrackEventAsync(TrackEventRequest request)
        {
            return await InvokeMethodAsync<TrackEventResponse>(ServiceMethod.POST, "api/events/track", request);
        }

        public async Task<TrackPushOpenResponse> TrackPushOpenAsync(TrackPushOpenRequest request)
        {
            return await InvokeMethodAsync<TrackPushOpenResponse>(ServiceMethod.POST, "api/events/trackPushOpen", request);
        }

        public async Task<UpdateUserResponse> UpdateUserAsync(UpdateUserRequest request)
        {
            return await InvokeMethodAsync<UpdateUserResponse>(ServiceMethod.POST, "api/users/update", request);
        }

        public async Task<UpdateEmailResponse> UpdateEmailAsync(UpdateEmailRequest request)
        {
            return await InvokeMethodAsync<UpdateEmailResponse>(ServiceMethod.POST, "api/users/updateEmail", request);
        }

        public async Task<DisableDeviceResponse> DisableDeviceAsync(DisableDeviceRequest request)
        {
            return await InvokeMethodAsync<DisableDeviceResponse>(ServiceMethod.POST, "api/users/disableDevice", request);
        }

        public async Task<GetMessagesResponse> GetMessagesAsync(GetMessagesRequest request)
        {
            // The query is built from UserId and Count only. For example, UserId u1 and Count 10
            // give api/inApp/getMessages?userId=u1&count=10.
            string serviceMethod = $"api/inApp/getMessages?userId={request.UserId}&count={request.Count}";
            // A GET sends no body, so null is passed as the request object.
            return await InvokeMethodAsync<GetMessagesResponse>(ServiceMethod.GET, serviceMethod, null);
        }

        public async Task<IterableApiResponse> TrackInAppMessageOpen(TrackInAppMessageOpenRequest request)
        {
            return await InvokeMethodAsync<IterableApiResponse>(ServiceMethod.POST, "/api/events/trackInAppOpen", request);
        }

        public async Task<IterableApiResponse> TrackInAppMessageClick(TrackInAppMessageClickRequest request)
        {
            return await InvokeMethodAsync<IterableApiResponse>(ServiceMethod.POST, "/api/events/trackInAppClick", request);
        }

        public async Task<IterableApiResponse> TrackInAppMessageClose(TrackInAppMessageCloseRequest request)
        {
            return await InvokeMethodAsync<IterableApiResponse>(ServiceMethod.POST, "/api/events/trackInAppClose", request);
        }

        public async Task<IterableApiResponse> InAppMessageConsume(InAppConsumeRequest request)
        {
            return await InvokeMethodAsync<IterableApiResponse>(ServiceMethod.POST, "/api/events/inAppConsume", request);
        }
        #endregion
    }
}
