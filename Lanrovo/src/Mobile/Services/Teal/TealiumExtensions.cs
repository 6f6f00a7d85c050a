/*
 * Extension methods that put analytics values into a string-keyed object dictionary. SafeAdd and
 * SafeAdd<T> do nothing for a null dictionary or a null value. Otherwise they insert the key or
 * overwrite it, so the last write to a key wins. Add<T> inserts through Dictionary.Add, which
 * throws on an existing key.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Mobile.Services.Teal
{
    public static class TealiumExtensions
    {
        /// <summary>
        /// A null value is stored as an empty string, and when T is DateTime the value is stored as
        /// its ToString() text.
        /// </summary>
        public static void Add<T>(this Dictionary<string, Object> data, string key, Object value)
        {
            Type type = typeof(T);
            if (type == typeof(String))
            {
                data.Add(key, value == null ? "" : value);
            }
            else if (type == typeof(DateTime))
            {
                data.Add(key, value == null ? "" : value.ToString());
            }
            else if (value is List<T>)
            {
                data.Add(key, (value == null) ? new List<T>() : value);
            }
            else
            {
                data.Add(key, value == null ? "" : value);
            }
        }

        public static void SafeAdd(this Dictionary<string, Object> data, string key, Object value)
        {
            if (data != null && value != null)
            {
                if (!data.ContainsKey(key))
                {
                    data.Add(key, value);
                }
                else
                {
                    data[key] = value;
                }
            }
        }

        /// <summary>
        /// New keys go through Add&lt;T&gt;. Because the value is already known to be non-null, the
        /// null-to-empty-string substitution never applies on this path.
        /// </summary>
        public static void SafeAdd<T>(this Dictionary<string, Object> data, string key, Object value)
        {
            if (data != null && value != null)
            {
                if (!data.ContainsKey(key))
                {
                    data.Add<T>(key, value);
                }
                else
                {                    
                    data[key] = value;
                }
            }
        }
    }
}
