using System;
using System.Collections.Generic;
using Tealium;

namespace Lanrovo.Mobile.Services.Teal
{
    /// <summary>
    /// The app's Tealium instance: a data layer of values sent with every dispatch, and the
    /// dispatches tracked this session. Both are kept in memory; nothing leaves the device.
    /// </summary>
    public class TealiumConfiguration
    {
        static readonly object _sync = new object();

        readonly Dictionary<string, object> _dataLayer = new Dictionary<string, object>();
        readonly List<Dispatch> _dispatches = new List<Dispatch>();
        readonly string _visitorId = Guid.NewGuid().ToString("N");

        /// <summary>
        /// Null until Init has run.
        /// </summary>
        public static TealiumConfiguration DefaultInstance { get; private set; }

        /// <summary>
        /// Creates the instance once; later calls keep the existing one and its data layer.
        /// </summary>
        public static void Init()
        {
            lock (_sync)
            {
                DefaultInstance ??= new TealiumConfiguration();
            }
        }

        /// <summary>
        /// The anonymous id of this app install for the session, also used by Optimizely and the
        /// web views for visitors who are not signed in.
        /// </summary>
        public string GetVisitorId() => _visitorId;

        /// <summary>
        /// Adds or replaces the values; the expiry is accepted as given, as the whole data layer
        /// lasts only while the app runs.
        /// </summary>
        public void AddToDataLayer(Dictionary<string, object> data, Expiry expiry)
        {
            lock (_sync)
            {
                foreach (var item in data)
                {
                    _dataLayer[item.Key] = item.Value;
                }
            }
        }

        public void RemoveFromDataLayer(List<string> keys)
        {
            lock (_sync)
            {
                keys.ForEach(key => _dataLayer.Remove(key));
            }
        }

        /// <summary>
        /// Records the dispatch with the data-layer values it does not set itself.
        /// </summary>
        public void Track(Dispatch dispatch)
        {
            lock (_sync)
            {
                foreach (var item in _dataLayer)
                {
                    dispatch.Data.TryAdd(item.Key, item.Value);
                }
                _dispatches.Add(dispatch);
            }
        }
    }
}
