/*
 * Caches values on disk through a MonkeyCache file barrel rooted in the app data directory,
 * storing each entry under a string key with an expiry. Writes and Contains run under one lock
 * object, while GetCache and the reads inside the collection helpers do not take it.
 * SaveToCollection and RemoveFromCollection treat a key's value as a List<T>: they read it, edit
 * it in memory and write it back through SaveCache, which restarts the expiry.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Storage;
using MonkeyCache;
using MonkeyCache.FileStore;

namespace Lanrovo.Mobile.Services
{
    /// <summary>
    /// Data Service provides data caching methods
    /// </summary>
    public class DataService : IDataService
    {
        IBarrel _barrel;
        object _locker = new object();

        public DataService()
        {
            Barrel.ApplicationId = Microsoft.Maui.ApplicationModel.AppInfo.PackageName;
            // Create is given the app data directory explicitly, so entries are stored under that
            // folder.
            _barrel = Barrel.Create(FileSystem.AppDataDirectory);
        }

        /// <summary>
        /// Clears the cache at the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        void IDataService.ClearCache(string key)
        {
            _barrel.Empty(key);
        }

        /// <summary>
        /// Gets the cache.
        /// </summary>
        /// <returns>The cache.</returns>
        /// <param name="key">Key.</param>
        T IDataService.GetCache<T>(string key)
        {
            // A missing key returns default(T): null for reference types, zero or false for value
            // types.
            if (!_barrel.Exists(key))
            {
                return default;
            }

            return _barrel.Get<T>(key);
        }

        /// <summary>
        /// Contains the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        bool IDataService.Contains(string key)
        {
            lock (_locker)
            { 
                return _barrel.Exists(key); 
            }
        }

        void IDataService.SaveBulletinTrackingData(string key, Dictionary<int, BulletinTracking> trackingDictionary, TimeSpan expireSpan)
        {
            lock (_locker)
            {
                _barrel.Add(key, trackingDictionary, expireSpan);
            }
        }

        void IDataService.SaveHotMovieTrackingData(string key, HotMovieTracking hotMovieItem, TimeSpan expireSpan)
        {
            lock (_locker)
            {
                _barrel.Add(key, hotMovieItem, expireSpan);
            }
        }

        void IDataService.SaveGeofenceTheaterEvent(string key, Models.Geofencing.TheaterGeofenceEvent theaterGeofenceEvent, TimeSpan expiration)
        {
            lock (_locker)
            {
                _barrel.Add(key, theaterGeofenceEvent, expiration);
            }
        }

        /// <summary>
        /// Saves the cache.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="expiration">Expiration.</param>
        /// <param name="data">Data.</param>
        public void SaveCache<T>(string key, T data, TimeSpan expiration)
        {
            lock (_locker)
            {
                _barrel.Add(key: key, data: data, expireIn: expiration);
            }
        }

        public void SaveToCollection<T>(string key, T data, TimeSpan expiration)
        {
            List<T> collection = null;
            // Any stored item equal to data under Equals is removed before data is appended, so
            // the list keeps one copy and that item moves to the end: stored [a, b] plus a becomes
            // [b, a].
            if (!_barrel.Exists(key))
            {
                collection = new List<T>();
            }
            else
            {
                collection = _barrel.Get<List<T>>(key);
                collection?.RemoveAll(item => item.Equals(data));
            }            

            collection?.Add(data);
            // The whole list is rewritten, so the expiry restarts from now on every add.
            SaveCache(key, collection, expiration);
        }

        public int RemoveFromCollection<T>(string key, Predicate<T> match, TimeSpan expiration)
        {
            int removed = 0;
            // When Get yields no list, nothing is saved and 0 is returned.
            var collection = _barrel.Get<List<T>>(key);
            if (collection != null)
            {
                removed = collection.RemoveAll(match);
                // The list is written back only when something was removed, so a call that matches
                // nothing leaves the stored expiry unchanged.
                if (removed > 0)
                {
                    SaveCache(key, collection, expiration);
                }
            }
            return removed;
        }
    }
}
