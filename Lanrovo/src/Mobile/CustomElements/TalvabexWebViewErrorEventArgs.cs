/*
 * Event arguments for a web view failure: numeric code, message, URL, platform name and an
 * optional caught exception. All are set by the constructor, and the exception defaults to null
 * when omitted.
 */
using System;

namespace Lanrovo.Mobile.CustomElements;

public class TalvabexWebViewErrorEventArgs : EventArgs
{
  public long ErrorCode { get; protected set; }
  public string ErrorMessage { get; protected set; }
  public string Url { get; protected set; }
  public Exception CaughtException { get; protected set; }
  public string Platform { get; protected set; }

  public TalvabexWebViewErrorEventArgs(long errorCode, string errorMessage, string url, string platform, Exception caughtException = null)
  {
    ErrorCode = errorCode;
    ErrorMessage = errorMessage;
    Url = url;
    Platform = platform;
    CaughtException = caughtException;
  }

}
