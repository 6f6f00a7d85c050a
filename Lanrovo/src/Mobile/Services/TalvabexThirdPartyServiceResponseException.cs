/*
 * Response exception that carries a dictionary of details supplied by the caller and merges it
 * into the result of the base GetAdditionalInfo. The base result is taken first, and a new
 * dictionary is made when the base returns null. Each stored pair is then added through
 * AddKeyValuePair, which decides how existing keys are treated.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiClients;
using System;
using System.Collections.Generic;

namespace Lanrovo.Mobile.Services
{
    public class TalvabexThirdPartyServiceResponseException : RestServiceResponseException
    {
        private Dictionary<string, string> _additionalInfo;

        public TalvabexThirdPartyServiceResponseException(string requestServer, string requestUrl, string requestMethod, string statusCode, string message, Exception innerException, Dictionary<string, string> additionalInfo)
            : base(requestServer, requestUrl, requestMethod, statusCode, message, innerException)
        {
            _additionalInfo = additionalInfo;
        }
        public override Dictionary<string, string> GetAdditionalInfo(Dictionary<string, string> additionalInfo = null)
        {
            var info = base.GetAdditionalInfo(additionalInfo);
            if (info == null)
            {
                info = new Dictionary<string, string>();
            }

            // The dictionary given to the constructor is enumerated without a null check, so it
            // must not be null.
            foreach (var pair in _additionalInfo)
            {
                AddKeyValuePair(info, pair.Key, pair.Value);
            }

            return info;
        }
    }
}
