/*
 * Lets exceptions share one dictionary that is passed down the inner-exception chain for as long
 * as each inner exception is a MobileException. The base GetAdditionalInfo adds no entries itself,
 * so entries come from overrides, which can use AddKeyValuePair to add a key only when it is
 * absent.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Framework.Enums
{
    public class MobileException : Exception
    {
        public MobileException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Traverses the exception tree and adds additional entries where
        /// MobileExceptions are found.
        /// </summary>
        /// <param name="additionalInfo">The additional information.</param>
        public virtual Dictionary<string, string> GetAdditionalInfo(Dictionary<string, string> additionalInfo = null)
        {
            // Every level of the chain writes into this same instance, and that instance is
            // returned.
            var info = additionalInfo ?? new Dictionary<string, string>();

            if (InnerException != null)
            {
                // The walk stops at the first inner exception that is not a MobileException.
                if (InnerException is MobileException)
                {
                    ((MobileException)InnerException).GetAdditionalInfo(info);
                }
            }

            return info;
        }

        public void AddKeyValuePair(Dictionary<string, string> dict, string key, string value)
        {
            // A duplicate key is ignored rather than thrown or overwritten, so the value added
            // first stays.
            if (!dict.ContainsKey(key))
            {
                dict.Add(key, value);
            }
        }
    }
}
