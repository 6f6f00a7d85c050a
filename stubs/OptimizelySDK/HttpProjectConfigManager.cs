// Stand-in for Optimizely.SDK's HTTP config manager (not served by NuGet here), written from its
// callers. The SDK key names the datafile: an http(s) or file URL, or a full path to a JSON file.
// The datafile is read on first use and again once the polling interval has passed; a read that
// fails goes to the error handler and keeps the last datafile read.
using OptimizelySDK.ErrorHandler;

namespace OptimizelySDK.Config
{
    public class HttpProjectConfigManager
    {
        string _sdkKey;
        TimeSpan _pollingInterval;
        TimeSpan _blockingTimeout;
        IErrorHandler _errorHandler;

        ProjectConfig _config;
        DateTime _lastRead = DateTime.MinValue;
        readonly object _locker = new();

        HttpProjectConfigManager() { }

        internal ProjectConfig GetConfig()
        {
            lock (_locker)
            {
                if (DateTime.UtcNow - _lastRead >= _pollingInterval)
                {
                    _lastRead = DateTime.UtcNow;
                    try
                    {
                        _config = new ProjectConfig(ReadDatafile());
                    }
                    catch (Exception ex)
                    {
                        _errorHandler?.HandleError(ex);
                    }
                }
                return _config;
            }
        }

        string ReadDatafile()
        {
            if (!Uri.TryCreate(_sdkKey, UriKind.Absolute, out var uri))
                throw new InvalidOperationException($"The SDK key \"{_sdkKey}\" names no datafile: give an http(s) or file URL or a full path.");
            if (uri.IsFile)
                return File.ReadAllText(uri.LocalPath);

            using var client = new HttpClient();
            if (_blockingTimeout > TimeSpan.Zero)
                client.Timeout = _blockingTimeout;
            using var response = client.Send(new HttpRequestMessage(HttpMethod.Get, uri));
            response.EnsureSuccessStatusCode();
            using var reader = new StreamReader(response.Content.ReadAsStream());
            return reader.ReadToEnd();
        }

        public class Builder
        {
            readonly HttpProjectConfigManager _manager = new();

            public Builder WithSdkKey(string sdkKey)
            {
                _manager._sdkKey = sdkKey;
                return this;
            }

            public Builder WithPollingInterval(TimeSpan pollingInterval)
            {
                _manager._pollingInterval = pollingInterval;
                return this;
            }

            public Builder WithBlockingTimeoutPeriod(TimeSpan blockingTimeoutPeriod)
            {
                _manager._blockingTimeout = blockingTimeoutPeriod;
                return this;
            }

            public Builder WithErrorHandler(IErrorHandler errorHandler)
            {
                _manager._errorHandler = errorHandler;
                return this;
            }

            public HttpProjectConfigManager Build() => _manager;
        }
    }
}
