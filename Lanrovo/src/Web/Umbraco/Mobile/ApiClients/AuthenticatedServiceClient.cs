/*
 * Wraps the base HTTP client so that requests carry customer-token headers and authentication
 * failures are handled. One static token is shared by every instance; assigning Token also sorts
 * the customer's favorite theaters by rank. When the base call fails because the device is
 * unauthorized, the device handler runs and null is returned. When it fails with an auth error,
 * the token is renewed once and the request is retried.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiClients;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System;

using Lanrovo.Web.Umbraco.Mobile.ApiModels;

public class AuthenticatedServiceClient : HttpServiceClient
{
    /// <summary>
    /// Static, so all client instances send the same token. A null token means no token headers are
    /// added.
    /// </summary>
    private static CustomerTokenModel _token;


    public static CustomerTokenModel Token
    {
        get => _token;
        set => SetToken(value);
    }

    private static void SetToken(CustomerTokenModel token)
    {
        _token = token;

        if (_token != null)
        {
            // Sorts the list in place by ascending Rank, so readers of Token see ranked order.
            _token.Customer.FavoriteTheaters.Sort((x, y) => x.Rank.CompareTo(y.Rank));
        }
    }

    /// <summary>
    /// Holds 0 when no renewal is running and 1 while one is running, set only through Interlocked.
    /// </summary>
    private static int _retryCount;
    public static RenewAuthTokenHandler RenewAuthToken;
    public static DeviceNeedsAuthorizationHandler DeviceNeedsAuthorization;
    protected override async Task<BaseResponse<T>> DoInvokeMethodAsync<T>(ServiceMethod method, string parameters, Object body = null)
    {
        BaseResponse<T> response;

        try
        {
            response = await base.DoInvokeMethodAsync<T>(method, parameters, body);
        }
        catch (RestUnauthorizedDeviceException rue) when (DeviceNeedsAuthorization != null)
        {
            return await AuthorizeDeviceAsync<T>(rue);
        }
        catch (RestAuthException re) when (RenewAuthToken != null)
        {
            return await RenewTokenAndRetryAsync<T>(re, body, method, parameters);
        }

        return response;
    }

    private async Task<BaseResponse<T>> RenewTokenAndRetryAsync<T>(RestAuthException re, object body, ServiceMethod method, string parameters)
    {
        BaseResponse<T> Response;
        Exception initialException = re;
        try
        {
            // Requests whose body is Credentials are never renewed or retried.
            if (body is Credentials)
            {
                throw initialException;
            }

            // The retry counter is static, so it is shared by all clients. While a renewal is in
            // progress, other auth failures rethrow; it is reset once the renewal ends, so a later
            // failure may renew again.
            if (Interlocked.CompareExchange(ref _retryCount, 1, 0) != 0)
            {
                throw initialException;
            }

            try
            {
                await Task.Delay(1000);
                await RenewAuthToken();
            }
            finally
            {
                Interlocked.Exchange(ref _retryCount, 0);
            }

        }
        catch (Exception)
        {
            // Any failure here, whether a guard rethrow or a failed renewal, reaches the caller as
            // the original auth exception.
            throw initialException;
        }

        // The retry calls the base method directly, so a second auth failure propagates instead of
        // triggering another renewal.
        Response = await base.DoInvokeMethodAsync<T>(method, parameters, body);
        return Response;
    }

    private async Task<BaseResponse<T>> AuthorizeDeviceAsync<T>(RestUnauthorizedDeviceException rue)
    {
        try
        {
            await DeviceNeedsAuthorization();
            // The original request is not resent, so callers get a null response after a
            // successful device authorization.
            return null;
        }
        catch
        {
            throw rue;
        }
    }

    /// <summary>
    /// Lets callers renew without a failed request. It does nothing when no handler is registered.
    /// </summary>
    public static async Task RenewToken()
    {
        if (RenewAuthToken != null)
        {
            await RenewAuthToken();
        }
    }



    public override Dictionary<string, string> GenerateSecurityHeaders(string method, string format, string resource, string body)
    {
        var generateSecurityHeaders = base.GenerateSecurityHeaders(method, format, resource, body);
        AddAuthTokenHeaders(generateSecurityHeaders);

        return generateSecurityHeaders;
    }

    /// <summary>
    /// Uses Dictionary.Add, so a dictionary that already holds any of these keys causes an
    /// exception. Both dates are converted to UTC and formatted as yyyyMMdd, a literal T, HHmmss
    /// and a trailing Z.
    /// </summary>
    public static void AddAuthTokenHeaders(Dictionary<string, string> headers, bool includeCMSTag = true)
    {
        if (Token != null)
        {
            headers.Add("CMSPROF", Token.Customer.ProfileUpdateDate.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'"));
            headers.Add("CMSDATE", Token.TokenExpireDate.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'"));
            if (includeCMSTag)
            {
                headers.Add("CMSTAG", Token.Token);
            }
        }
    }
}
