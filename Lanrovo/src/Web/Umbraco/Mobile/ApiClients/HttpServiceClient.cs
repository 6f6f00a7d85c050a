/*
 * A call goes through InvokeMethodAsync, which may answer from the response cache. It then goes to
 * DoInvokeMethodAsync, which builds, signs and sends the request, and then to
 * ProcessResponseAsync, which turns the status into a result or an exception. The addresses, the
 * app handlers and the single HttpClient are static, so every client instance shares them.
 * ServiceUrl and the caching and version flags belong to each instance. A call with a non-OK
 * status throws its mapped exception unchanged; any other send failure is wrapped in
 * RestServiceInvocationException.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Newtonsoft.Json;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients
{
    /// <summary>
    /// Base of the API clients: builds the request for ServiceUrl plus the call's path on the
    /// service address, signs it, and reads the BaseResponse envelope or turns an error status
    /// into its RestServiceException.
    /// </summary>
    public class HttpServiceClient
    {
        public const string EnableOptimizedCacheCalls = "EnableOptimizedCacheCalls";

        public static string GlobalServiceAddress { get; set; }
        /// <summary>
        /// When set, calls go here instead of GlobalServiceAddress unless the client turns
        /// UseOverrideAddress off.
        /// </summary>
        public static string OverrideServiceAddress { get; set; }

        /// <summary>
        /// The app sets these handlers; each call site uses ?.Invoke, so an unset handler is
        /// skipped.
        /// </summary>
        public static VerifyAppVersionHandler VerifyAppVersionHandler;
        public static GenerateAppInfoHeadersHandler GenerateAppInfoHeadersHandler;
        public static LeaveBreadcrumbHandler LeaveBreadcrumbHandler;
        public static FirebasePerformancebHandler FirebasePerformancebHandler;
        public static CheckCacheabilityHandler CheckCacheabilityHandler = name => false;

        static HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        protected string ServiceUrl { get; set; }
        public bool UseCaching { get; set; }
        public bool CompareAccountLastChanged { get; set; }
        public bool CheckAppVersion { get; set; } = true;
        public bool UseOverrideAddress { get; set; } = true;

        public string GetServiceAddressForCall()
        {
            // The override is used only when UseOverrideAddress is true and the override is
            // non-empty; otherwise GlobalServiceAddress is used.
            return UseOverrideAddress && !string.IsNullOrEmpty(OverrideServiceAddress) ? OverrideServiceAddress : GlobalServiceAddress;
        }

        /// <summary>
        /// Compact UTC timestamp that fits one path segment, e.g. 20240131T184500Z.
        /// </summary>
        protected static string FormatTimestamp(DateTime dateTime)
        {
            // The literal T and Z are quoted so they are not read as format specifiers. Local
            // times are converted to UTC first.
            return dateTime.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'");
        }

        /// <summary>
        /// A GET is answered from the response cache when the client uses caching and the call
        /// is cacheable; a fresh answer is then stored there.
        /// </summary>
        protected async Task<BaseResponse<T>> InvokeMethodAsync<T>(ServiceMethod method, string parameters, object body = null, bool cacheable = true)
        {
            // TrimEnd('/') prevents a double slash. parameters is appended raw, so the caller
            // supplies its own leading "/" or "?". A null address leaves just "/" plus the path.
            string requestUrl = GetServiceAddressForCall()?.TrimEnd('/') + "/" + ServiceUrl + parameters;
            // Only GETs are cached. The full URL is the cache key, so different parameters give
            // separate entries.
            bool useCache = UseCaching && cacheable && method == ServiceMethod.GET && ServiceClientCache.Instance != null;

            if (useCache)
            {
                var cached = await ServiceClientCache.Instance.LoadResponseFromCacheAsync<T>(requestUrl, CompareAccountLastChanged);
                if (cached != null)
                {
                    return cached;
                }
            }

            // DoInvokeMethodAsync builds the same URL again from the address current at that
            // moment.
            var response = await DoInvokeMethodAsync<T>(method, parameters, body);

            // Error statuses throw before this line, so only successful, non-null envelopes are
            // stored.
            if (useCache && response != null)
            {
                ServiceClientCache.Instance.SaveResponseToCache(JsonConvert.SerializeObject(response), requestUrl);
            }

            return response;
        }

        protected virtual async Task<BaseResponse<T>> DoInvokeMethodAsync<T>(ServiceMethod method, string parameters, object body = null)
        {
            string requestServer = GetServiceAddressForCall();
            string requestUrl = ServiceUrl + parameters;
            string requestCompleteUrl = requestServer?.TrimEnd('/') + "/" + requestUrl;
            // The body is serialised once, so the signed text and the sent text are the same
            // string.
            string requestBody = body != null ? JsonConvert.SerializeObject(body) : string.Empty;

            if (CheckAppVersion)
            {
                // This runs outside the try, so anything it throws reaches the caller unwrapped.
                VerifyAppVersionHandler?.Invoke(requestServer, requestUrl, method.ToString());
            }

            using var request = new HttpRequestMessage(new HttpMethod(method.ToString()), requestCompleteUrl);
            if (method == ServiceMethod.POST || method == ServiceMethod.PUT)
            {
                request.Content = new StringContent(requestBody, Encoding.UTF8, "application/json");
            }

            // The signed resource is the path after the service address, not the full URL.
            // App-info headers are merged afterwards, so one with the same name replaces a
            // security header.
            var headers = GenerateSecurityHeaders(method.ToString(), "json", requestUrl, requestBody);
            foreach (var header in GenerateAppInfoHeadersHandler?.Invoke() ?? new Dictionary<string, string>())
            {
                headers[header.Key] = header.Value;
            }
            foreach (var header in headers)
            {
                // request.Headers rejects content-header names such as Content-Type;
                // TryAddWithoutValidation then returns false, and that header is dropped.
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            LeaveBreadcrumbHandler?.Invoke($"{method} {requestUrl}");
            // true marks the start of the call. The finally block reports false once it ends,
            // whether it succeeds or fails.
            FirebasePerformancebHandler?.Invoke(requestCompleteUrl, true);
            try
            {
                using HttpResponseMessage httpResp = await _client.SendAsync(request);
                return await ProcessResponseAsync<T>(httpResp, method, requestServer, requestUrl);
            }
            catch (RestServiceException)
            {
                // Status-mapped exceptions from ProcessResponseAsync pass through as they are;
                // other failures get the server, path and verb attached.
                throw;
            }
            catch (Exception ex)
            {
                throw new RestServiceInvocationException(requestServer, requestUrl, method.ToString(), ex);
            }
            finally
            {
                FirebasePerformancebHandler?.Invoke(requestCompleteUrl, false);
            }
        }

        private static async Task<BaseResponse<T>> ProcessResponseAsync<T>(HttpResponseMessage httpResp, ServiceMethod method, string requestServer, string requestUrl)
        {
            string content = await httpResp.Content.ReadAsStringAsync();
            string verb = method.ToString();
            string status = ((int)httpResp.StatusCode).ToString();

            switch (httpResp.StatusCode)
            {
                case HttpStatusCode.OK:
                    try
                    {
                        // A 200 whose body is empty or "null" deserialises to null and becomes a
                        // RestServiceResponseException, just like malformed JSON.
                        return JsonConvert.DeserializeObject<BaseResponse<T>>(content)
                            ?? throw new JsonException("No content in HttpResponseMessage.");
                    }
                    catch (JsonException ex)
                    {
                        throw new RestServiceResponseException(requestServer, requestUrl, verb, status, "Error processing HttpResponseMessage.", ex);
                    }
                case HttpStatusCode.BadRequest:
                    throw new RestBadRequest(requestServer, requestUrl, verb, status);
                case HttpStatusCode.Unauthorized:
                    throw new RestAuthException(requestServer, requestUrl, verb, status);
                case HttpStatusCode.Forbidden:
                    throw new RestUnauthorizedDeviceException(requestServer, requestUrl, verb, status);
                case HttpStatusCode.NotFound:
                    throw new RestResourceNotFound(requestServer, requestUrl, verb, status);
                case HttpStatusCode.Conflict:
                    // Only Conflict and Locked read the body, to carry the server's messages in
                    // the exception; other statuses ignore it.
                    throw new RestResourceConflict(requestServer, requestUrl, verb, status, ReadEnvelope(content));
                case HttpStatusCode.Locked:
                    throw new AccountLockedOutException(ReadEnvelope(content).FriendlyStatusMessages, requestServer, requestUrl, verb, status);
                case HttpStatusCode.InternalServerError:
                    throw new RestInternalServerError(requestServer, requestUrl, verb, status);
                default:
                    throw new RestUnknownServiceException(requestServer, requestUrl, verb, status);
            }
        }

        private static BaseResponse ReadEnvelope(string content)
        {
            try
            {
                return JsonConvert.DeserializeObject<BaseResponse>(content) ?? new BaseResponse();
            }
            catch (JsonException)
            {
                return new BaseResponse();
            }
        }

        /// <summary>
        /// Signs the verb, format, resource, time and body with ServiceSecurity; the app holds no
        /// service key, so the empty key is used and the server checks the same signature.
        /// </summary>
        public virtual Dictionary<string, string> GenerateSecurityHeaders(string method, string format, string resource, string body)
        {
            // One timestamp goes both into CMSTIME and into the signed text, so the receiver can
            // rebuild the same string from the header.
            string timestamp = FormatTimestamp(DateTime.UtcNow);

            return new Dictionary<string, string>
            {
                ["CMSTIME"] = timestamp,
                ["CMSSIG"] = ServiceSecurity.Encode(string.Join("\n", method, format, resource, timestamp, body), null)
            };
        }
    }
}
