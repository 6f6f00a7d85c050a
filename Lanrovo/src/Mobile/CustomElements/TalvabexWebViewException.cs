using System;
using System.Collections.Generic;
using Lanrovo.Framework.Enums;

namespace Lanrovo.Mobile.CustomElements;

/// <summary>
/// A MobileException that carries web view failure details. The error message is also passed to the
/// base exception, together with any inner exception.
/// </summary>
public class TalvabexWebViewException : MobileException
{
  public string WebViewErrorMessage { get; protected set; }
  public long WebViewErrorCode { get; protected set; }
  public string WebViewUrl { get; protected set; }
  public string MobilePlatform { get; protected set; }

  public TalvabexWebViewException(string webViewErrorMessage, long errorCode, string url, string platform, Exception innerException = null) : base(webViewErrorMessage, innerException)
  {
    WebViewErrorMessage = webViewErrorMessage;
    WebViewErrorCode = errorCode;
    WebViewUrl = url;
    MobilePlatform = platform;
  }

  /// <summary>
  /// Passes the caller's dictionary to the base implementation and adds four web view entries to
  /// the dictionary it returns. The code is stored as its decimal string, so -2 becomes "-2".
  /// </summary>
  public override Dictionary<string, string> GetAdditionalInfo(Dictionary<string, string> additionalInfo = null)
  {
    var results = base.GetAdditionalInfo(additionalInfo);
    AddKeyValuePair(results, "WebViewErrorMessage", WebViewErrorMessage);
    AddKeyValuePair(results, "WebViewErrorCode", WebViewErrorCode.ToString());
    AddKeyValuePair(results, "WebViewUrl", WebViewUrl);
    AddKeyValuePair(results, "MobilePlatform", MobilePlatform);
    return results;
  }
}
