/*
 * Keeps service responses as JSON files in a "serviceCache" folder through an IFileHandler, one
 * file per request URL. Initialize must be called before Instance is used, because Instance is
 * null until then and each call replaces it. A stored response is returned only while its
 * CacheExpiration lies ahead and, when the caller asks, while the file is newer than
 * AccountLastChangedUtc; otherwise the file is deleted. Saving writes the raw text it is given, so
 * the expiration must already be inside that JSON.
 */
using System;
using Newtonsoft.Json;
using Lanrovo.Mobile.Common.Interfaces;
using System.Threading.Tasks;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients
{
    public class ServiceClientCache
    {
        private const string CacheDir = "serviceCache";
        private const string CacheFileExtension = "json";
        private const int MaxIORetryCount = 5;
        private const int IORetryDelayMilliSeconds = 100;

        private readonly IFileHandler _fileHandler;
        private readonly JsonSerializerSettings jsonSettings;

        /// <summary>
        /// When this is false, load, save and discard do nothing, but Cleanup still runs.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// A load compares this with a cache file's creation time when it asks for that check.
        /// Files created before this moment are treated as stale.
        /// </summary>
        public DateTime AccountLastChangedUtc { get; set; }

        public static void Initialize(IFileHandler fileHandler)
        {
            Instance = new ServiceClientCache(fileHandler);
        }

        private ServiceClientCache(IFileHandler fileHandler)
        {
            _fileHandler = fileHandler;
            // This is called with create set to true before any read or write touches the folder.
            _fileHandler.DirectoryExists(CacheDir, create: true);
            // Dates in loaded JSON are read as UTC, so they compare correctly with
            // DateTime.UtcNow.
            jsonSettings = new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc };
            Enabled = true;
        }

        public static ServiceClientCache Instance { get; private set; } = null;

        public BaseResponse<T> LoadResponseFromCache<T>(string requestUrl, bool compareAccountLastChanged)
        {
            if (!(Enabled) || _fileHandler == null)
            {
                return null;
            }

            string cacheFilename = _fileHandler.UrlToFilename(requestUrl, CacheFileExtension);

            if (_fileHandler.FileExists(CacheDir, cacheFilename))
            {
                try
                {
                    BaseResponse<T> response = JsonConvert.DeserializeObject<BaseResponse<T>>(_fileHandler.ReadAllText(CacheDir, cacheFilename), jsonSettings);

                    // && binds tighter than ||, so this reads as: expired, or (check requested and
                    // file older). With AccountLastChangedUtc at 10:00, a file created at 09:30 is
                    // discarded even if it has not expired.
                    if (response.CacheExpiration <= DateTime.UtcNow ||
                              compareAccountLastChanged && _fileHandler.GetFileCreationDateTime(CacheDir, cacheFilename) < AccountLastChangedUtc)
                    {
                        DiscardCachedResponse(requestUrl);
                        return null;
                    }

                    return response;
                }
                catch (Exception)
                {
                    DiscardCachedResponse(requestUrl);
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        public Task<BaseResponse<T>> LoadResponseFromCacheAsync<T>(string requestUrl, bool compareAccountLastChanged)
        {
            // Runs the synchronous load on the thread pool; the file I/O itself stays synchronous.
            return Task.Run(() => LoadResponseFromCache<T>(requestUrl, compareAccountLastChanged));
        }

        public void SaveResponseToCache(string response, string requestUrl)
        {
            if (!(Enabled) || _fileHandler == null)
            {
                return;
            }

            // Any exception other than IOException ends the save silently, so no error reaches the
            // caller.
            try
            {
                int retryCount = 0;

                // There are at most five attempts, and only IOException is retried, with a
                // blocking 100 ms wait between tries. The call can therefore hold its thread for
                // about half a second, and after the fifth failure it simply gives up.
                while (retryCount < MaxIORetryCount)
                {
                    try
                    {
                        _fileHandler.WriteAllText(CacheDir, _fileHandler.UrlToFilename(requestUrl, CacheFileExtension), response);
                        break;
                    }
                    catch (System.IO.IOException)
                    {
                        ++retryCount;
                        Task.Delay(IORetryDelayMilliSeconds).Wait();
                    }
                }
            }
            catch
            {}
        }

        public void DiscardCachedResponse(string requestUrl)
        {
            if (!(Enabled) || _fileHandler == null)
            {
                return;
            }

            _fileHandler.DeleteFile(CacheDir, _fileHandler.UrlToFilename(requestUrl, CacheFileExtension));
        }

        public void Cleanup(bool deleteAll = false)
        {
            if (_fileHandler == null)
            {
                return;
            }

            try
            {
                // Every file in the folder is examined, whatever its extension.
                string[] cacheFilenames = _fileHandler.GetFileNames(CacheDir, "*.*");

                foreach (string cacheFilename in cacheFilenames)
                {
                    try
                    {
                        if (deleteAll)
                        {
                            _fileHandler.DeleteFile(CacheDir, cacheFilename);
                        }
                        else
                        {
                            string res = _fileHandler.ReadAllText(CacheDir, cacheFilename);
                            try
                            {
                                // The file is read as BaseResponse<object> so that any cached type
                                // can be checked, and jsonSettings is not passed here. Files that
                                // fail to parse are deleted.
                                BaseResponse<object> response = JsonConvert.DeserializeObject<BaseResponse<object>>(res);
                                if (response.CacheExpiration < DateTime.UtcNow)
                                {
                                    _fileHandler.DeleteFile(CacheDir, cacheFilename);
                                }
                            }
                            catch
                            {
                                _fileHandler.DeleteFile(CacheDir, cacheFilename);
                            }
                        }
                    }
                    catch
                    {
                        // Silently move on if we ran into a problem deleting files -- it's not worth crashing the app just because we couldn't clean up cache properly.
                    }
                }
            }
            catch
            {
                // Silently move on if we ran into a problem deleting files -- it's not worth crashing the app just because we couldn't clean up cache properly.
            }
        }

        public Task CleanupAsync(bool deleteAll = false)
        {
            // Runs Cleanup on the thread pool. With deleteAll true, the folder is emptied
            // regardless of expiration.
            return Task.Run(() => Cleanup(deleteAll));
        }
    }
}
