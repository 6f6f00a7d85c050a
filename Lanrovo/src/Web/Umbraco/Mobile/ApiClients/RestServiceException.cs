/*
 * Defines the exceptions raised around REST service calls. RestServiceException records the
 * server, URL and HTTP method of the request, and its subclasses add a status code, a conflict
 * response or version details. GetAdditionalInfo is overridden down the chain: each level first
 * takes its parent's entries and then appends its own, so the whole hierarchy fills one
 * dictionary. Subclasses that take only the request details and a status code keep the generic
 * default message, because their constructors reach the first RestServiceException constructor.
 */
using System;
using System.Collections.Generic;
using Lanrovo.Framework.Enums;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients
{
	public class RestServiceException : MobileException
	{
		public string RequestServer { get; protected set; }
		public string RequestUrl { get; protected set; }
		public string RequestMethod { get; protected set; }

		/// <summary>
		/// This constructor uses a fixed generic message, and the inner exception is optional.
		/// </summary>
		public RestServiceException(string requestServer, string requestUrl, string requestMethod, Exception innerException = null) :
			base("Exception occurred while invoking RESTful web service.", innerException)
		{
			RequestServer = requestServer;
			RequestUrl = requestUrl;
			RequestMethod = requestMethod;
		}

		public RestServiceException(string requestServer, string requestUrl, string requestMethod, string message, Exception innerException = null) :
			base(message, innerException)
		{
			RequestServer = requestServer;
			RequestUrl = requestUrl;
			RequestMethod = requestMethod;
		}

		public override Dictionary<string, string> GetAdditionalInfo(Dictionary<string, string> additionalInfo = null)
		{
			// The parent's entries are gathered first, then the three request fields are added to
			// that same dictionary.
			Dictionary<string, string> info = base.GetAdditionalInfo(additionalInfo);

			AddKeyValuePair(info, "RequestServer", RequestServer);
			AddKeyValuePair(info, "RequestUrl", RequestUrl);
			AddKeyValuePair(info, "RequestMethod", RequestMethod);

			return info;
		}

	}

	public class RestServiceInvocationException : RestServiceException
	{
		/// <summary>
		/// Unlike RestServiceResponseException this carries no status code, and the inner exception
		/// must be passed.
		/// </summary>
		public RestServiceInvocationException(string requestServer, string requestUrl, string requestMethod, Exception innerException) :
			base(requestServer, requestUrl, requestMethod, innerException)
		{}
	}

	public class RestServiceResponseException : RestServiceException
	{
		/// <summary>
		/// The status code is kept as a string, exactly as given to the constructor.
		/// </summary>
		public string StatusCode { get; protected set; }

		/// <summary>
		/// This calls the base constructor without a message, so Message is the generic default and
		/// there is no inner exception.
		/// </summary>
		public RestServiceResponseException(string requestServer, string requestUrl, string requestMethod, string statusCode) :
			base(requestServer, requestUrl, requestMethod)
		{
			StatusCode = statusCode;
		}

		public RestServiceResponseException(string requestServer, string requestUrl, string requestMethod, string statusCode, string message, Exception innerException) :
			base(requestServer, requestUrl, requestMethod, message, innerException)
		{
			StatusCode = statusCode;
		}

		public override Dictionary<string, string> GetAdditionalInfo(Dictionary<string, string> additionalInfo = null)
		{
			Dictionary<string, string> info = base.GetAdditionalInfo(additionalInfo);

			AddKeyValuePair(info, "StatusCode", StatusCode);

			return info;
		}
	}

	public class RestUnknownServiceException : RestServiceResponseException
	{
		public RestUnknownServiceException(string requestServer, string requestUrl, string requestMethod, string statusCode) :
			base(requestServer, requestUrl, requestMethod, statusCode)
		{ }
	}

	public class RestAuthException : RestServiceResponseException
	{
		public RestAuthException(string requestServer, string requestUrl, string requestMethod, string statusCode) :
			base(requestServer, requestUrl, requestMethod, statusCode)
		{ }
	}

    public class RestUnauthorizedDeviceException : RestServiceResponseException
    {
        public RestUnauthorizedDeviceException(string requestServer, string requestUrl, string requestMethod, string statusCode) :
            base(requestServer, requestUrl, requestMethod, statusCode)
        { }
    }

    public class AccountLockedOutException : RestServiceResponseException
    {
        public string ErrorMessage { get; private set; }
        /// <summary>
        /// The error text is held only in ErrorMessage. Message stays the generic default, and
        /// GetAdditionalInfo does not include ErrorMessage.
        /// </summary>
        public AccountLockedOutException(string errorMessage, string requestServer, string requestUrl, string requestMethod, string statusCode) :
            base(requestServer, requestUrl, requestMethod, statusCode)
        { 
            this.ErrorMessage = errorMessage;
        }

    }

    public class RestResourceNotFound : RestServiceResponseException
	{
		public RestResourceNotFound(string requestServer, string requestUrl, string requestMethod, string statusCode) :
			base(requestServer, requestUrl, requestMethod, statusCode)
		{ }
	}

	public class RestBadRequest : RestServiceResponseException
	{
		public RestBadRequest(string requestServer, string requestUrl, string requestMethod, string statusCode) :
			base(requestServer, requestUrl, requestMethod, statusCode)
		{ }
	}

	public class RestResourceConflict : RestServiceResponseException
	{
		public ApiModels.BaseResponse Response { get; protected set; }
		/// <summary>
		/// This is read through Response each time. If the constructor was given a null response,
		/// reading it throws NullReferenceException, including when it is read from
		/// GetAdditionalInfo.
		/// </summary>
		public string FriendlyMessage { get { return Response.FriendlyStatusMessages; } }

		public RestResourceConflict(string requestServer, string requestUrl, string requestMethod, string statusCode, ApiModels.BaseResponse response) :
			base(requestServer, requestUrl, requestMethod, statusCode)
		{
			Response = response;
		}

		public override Dictionary<string, string> GetAdditionalInfo(Dictionary<string, string> additionalInfo = null)
		{
			Dictionary<string, string> info = base.GetAdditionalInfo(additionalInfo);

			AddKeyValuePair(info, "FriendlyMessage", FriendlyMessage);

			return info;
		}

	}

	public class RestInternalServerError : RestServiceResponseException
	{
		public RestInternalServerError(string requestServer, string requestUrl, string requestMethod, string statusCode) :
			base(requestServer, requestUrl, requestMethod, statusCode)
		{ }
	}

	/// <summary>
	/// This derives from RestServiceException directly, so it has no StatusCode, and
	/// GetAdditionalInfo does not add its version values.
	/// </summary>
	public class AppVersionNotSupportedException : RestServiceException
	{
		/// <summary>
		/// The constructor always replaces these empty-string initializers with its arguments, so a
		/// null argument leaves the property null.
		/// </summary>
		public string MinimumSupportedVersion { get; private set;} = "";
		public string CurrentVersion { get; private set; } = "";

		public AppVersionNotSupportedException(string requestServer, string requestUrl, string requestMethod, 
			string minimumSupportedVersion, string currentVersion) :
			base(requestServer, requestUrl, requestMethod)
		{
			this.MinimumSupportedVersion = minimumSupportedVersion;
			this.CurrentVersion = currentVersion;
		}
	}
}
