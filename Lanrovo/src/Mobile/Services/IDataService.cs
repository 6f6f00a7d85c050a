/*
 * Caches data by string key, with a TimeSpan lifetime on every save. Besides typed get, save,
 * clear and contains, keyed collections can be added to or pruned by a predicate. Bulletin, hot
 * movie and geofence tracking data each have their own save call.
 */
using System;
using System.Collections.Generic;
using Lanrovo.Mobile.Models.Geofencing;

namespace Lanrovo.Mobile.Services
{
    public interface IDataService
    {
        void ClearCache(string key);

        T GetCache<T>(string key);

        bool Contains(string key);

        void SaveBulletinTrackingData(string key, Dictionary<int, BulletinTracking> trackingDictionary, TimeSpan ts);

        void SaveHotMovieTrackingData(string key, HotMovieTracking hotMovieItem, TimeSpan ts);

        void SaveGeofenceTheaterEvent(string key, TheaterGeofenceEvent theaterGeofenceEvent, TimeSpan expiration);

        void SaveCache<T>(string key, T data, TimeSpan expiration);

        void SaveToCollection<T>(string key, T data, TimeSpan expiration);

        int RemoveFromCollection<T>(string key, Predicate<T> match, TimeSpan expiration);
    }
}
