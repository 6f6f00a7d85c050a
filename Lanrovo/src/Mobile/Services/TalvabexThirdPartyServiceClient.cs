/*
 * Base class for JSON REST calls. A subclass sets the address, path, API key properties and extra
 * headers. InvokeMethodAsync builds the request, serialises any body to JSON for POST and PUT, and
 * sends it through one static HttpClient with a 20-second timeout. ProcessResponseAsync turns a
 * 200 response into a deserialised T and every other status or processing failure into an
 * exception. The API key header is sent only after SetDefaultRequestHeaders has copied APIKeyName
 * and APIKeyValue, so subclasses call it after setting them.
 */
using Newtonsoft.Json;
using System.Diagnostics;
using System.Text;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;
using System.Threading;
using Lanrovo.Web.Umbraco.Mobile.ApiClients;

namespace Lanrovo.Mobile.Services
{
    /// <summary>
    /// Universal framework for handling http calls.
    /// All calls RESTful and JSON replies.
    /// </summary>
    public class TalvabexThirdPartyServiceClient
    {
        public enum ServiceMethod
        {
            GET,
            POST,
            PUT,
            DELETE
        }

        protected string ServiceAddress { get; set; }
        protected string ServiceUrl { get; set; }
        protected string APIKeyName { get; set; }
        protected string APIKeyValue { get; set; }
        protected Dictionary<string, string> AdditionalRequestHeaders { get; set; }
        private string _defaultHeaderName;
        private string _defaultHeaderValue;
        /// <summary>
        /// Shared by every instance and subclass so connections are reused; per-request headers go
        /// on each HttpRequestMessage, because the client's own defaults would apply to all
        /// callers.
        /// </summary>
        static HttpClient _client = new HttpClient
        {
            Timeout = new TimeSpan(0, 0, 20)
        };

        public TalvabexThirdPartyServiceClient()
        {
        }

        /// <summary>
        /// This records the API key of this instance, which is then added to each of its requests.
        /// </summary>
        protected void SetDefaultRequestHeaders()
        {
            // Later changes to APIKeyName or APIKeyValue take no effect until this runs again.
            _defaultHeaderName = APIKeyName;
            _defaultHeaderValue = APIKeyValue;
        }

        protected String GetFullServiceUrl(String parameters)
        {
            // Puts "/" only between address and path; the parameters are appended directly, so
            // they must start with "?" or "/" as needed. Example: address A, path "v1/items" and
            // parameters "?id=3" give A/v1/items?id=3, which is then escaped.
            return Uri.EscapeUriString(ServiceAddress + "/" + ServiceUrl + parameters);
        }

        protected virtual async Task<T> InvokeMethodAsync<T>(ServiceMethod method, String parameters, object body = null)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            string requestBody = string.Empty;
            string requestServer = ServiceAddress;
            // Server and path are kept apart from the full URL so that the exceptions raised for
            // the response can report each of them.
            string requestUrl = ServiceUrl + parameters;
            string requestCompleteUrl = GetFullServiceUrl(parameters);

            if (body != null)
            {
                // The body is serialised for every method, but only POST and PUT attach it as
                // content; GET and DELETE send none.
                requestBody = JsonConvert.SerializeObject(body);
            }

            using (HttpRequestMessage request = new HttpRequestMessage())
            {
                request.RequestUri = new Uri(requestCompleteUrl);
                AddAdditionalRequestHeaders(request);

                switch (method)
                {
                    case ServiceMethod.GET:
                        request.Method = HttpMethod.Get;
                        break;
                    case ServiceMethod.POST:
                        request.Method = HttpMethod.Post;
                        request.Content = new StringContent(requestBody, Encoding.UTF8, "application/json");
                        break;
                    case ServiceMethod.PUT:
                        request.Method = HttpMethod.Put;
                        request.Content = new StringContent(requestBody, Encoding.UTF8, "application/json");
                        break;
                    case ServiceMethod.DELETE:
                        request.Method = HttpMethod.Delete;
                        break;
                    default:
                        throw new Exception("HTTP method not supported...");
                }

                MobileApp.Instance.TraceDebug("Service Client Request", request.ToString());
                if (request.Content != null)
                {
                    MobileApp.Instance.TraceDebug("Service Client Request Content", await request.Content.ReadAsStringAsync());
                }

                // Network failures and the 20-second timeout surface from SendAsync as they are
                // and are not mapped to Rest exceptions.
                using (HttpResponseMessage httpResp = await _client.SendAsync(request))
                {
                    stopWatch.Stop();
                    MobileApp.Instance.TraceDebug("Service Client Response", httpResp.ToString());
                    return await ProcessResponseAsync<T>(httpResp, method, requestServer, requestUrl);
                }
            }
        }

        /// <summary>
        /// Only 200 OK counts as success, and it needs a non-blank body that deserialises to a
        /// non-null T; statuses such as 201 or 204 fall to the default case. 400, 401 or 403, and
        /// 500 each map to their own exception type, and any other status to
        /// RestUnknownServiceException.
        /// </summary>
        protected virtual async Task<T> ProcessResponseAsync<T>(HttpResponseMessage httpResp, ServiceMethod method, string requestServer, string requestUrl)
        {
            try
            {
                switch (httpResp.StatusCode)
                {
                    case HttpStatusCode.OK:

                        string body = await httpResp.Content.ReadAsStringAsync();

                        if (!String.IsNullOrWhiteSpace(body))
                        {
                            T content = JsonConvert.DeserializeObject<T>(body);

                            if (content != null)
                            {
                                return content;
                            }

                            throw new Exception("Error deserializing JSON content in HttpResponseMessage.");
                        }

                        throw new Exception("No content in HttpResponseMessage.");

                    case HttpStatusCode.BadRequest:

                        throw new RestBadRequest(requestServer, requestUrl, method.ToString(), httpResp.StatusCode.ToString());

                    case HttpStatusCode.Unauthorized:

                        throw new RestAuthException(requestServer, requestUrl, method.ToString(), httpResp.StatusCode.ToString());

                    case HttpStatusCode.Forbidden:

                        throw new RestAuthException(requestServer, requestUrl, method.ToString(), httpResp.StatusCode.ToString());


                    case HttpStatusCode.InternalServerError:

                        throw new RestInternalServerError(requestServer, requestUrl, method.ToString(), httpResp.StatusCode.ToString());

                    default:

                        throw new RestUnknownServiceException(requestServer, requestUrl, method.ToString(), httpResp.StatusCode.ToString());
                }
            }
            catch (RestServiceException)
            {
                // Any RestServiceException is rethrown unchanged, keeping its stack trace.
                throw;
            }
            catch (Exception ex)
            {
                // Every other exception, including the ones thrown above for empty or null content
                // and JSON errors, is wrapped with the status code and the original as inner
                // exception.
                throw new RestServiceResponseException(requestServer, requestUrl, method.ToString(), httpResp.StatusCode.ToString(), "Error processing HttpResponseMessage.", ex);
            }
        }

        private void AddAdditionalRequestHeaders(HttpRequestMessage request)
        {
            // The key header is skipped until SetDefaultRequestHeaders has run with a non-null
            // APIKeyName.
            if (_defaultHeaderName != null)
            {
                request.Headers.Add(_defaultHeaderName, _defaultHeaderValue);
            }

            if (AdditionalRequestHeaders == null) { return; }

            foreach (var header in AdditionalRequestHeaders)
            {
                // Headers.Add validates names, so a content header such as Content-Type placed in
                // this dictionary throws.
                request.Headers.Add(header.Key, header.Value);
            }
        }
    }
}
