/*
 * A WebView with bindable request headers and a tracking flag, plus events that link platform code
 * with page script. The public Invoke methods raise the matching events, and the constructor
 * relays MAUI's Navigating and Navigated into the Talvabex navigation events. ScrollToTop and
 * EvaluateJavaScriptAsync do nothing themselves; they raise request events for a subscriber to
 * carry out. CanNavigateBack and CanNavigateForward are plain properties with no change
 * notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Lanrovo.Framework.Enums;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.CustomElements;

public class TalvabexWebView : WebView
{
  #region Headers

  /// <summary>
  /// Defaults to null, so code reading Headers must handle the case where none were bound.
  /// </summary>
  public static readonly BindableProperty HeadersProperty =
          BindableProperty.Create(propertyName: "Headers",
                                  returnType: typeof(IDictionary<string, string>),
                                  declaringType: typeof(TalvabexWebView),
                                  defaultValue: default(IDictionary<string, string>));

  public IDictionary<string, string> Headers
  {
    get { return (IDictionary<string, string>)GetValue(HeadersProperty); }
    set { SetValue(HeadersProperty, value); }
  }
  #endregion

  #region IsTrackingAllowedProperty

  /// <summary>
  /// Defaults to false unless set or bound.
  /// </summary>
  public static readonly BindableProperty IsTrackingAllowedProperty =
          BindableProperty.Create(propertyName: "IsTrackingAllowed",
                                  returnType: typeof(bool),
                                  declaringType: typeof(TalvabexWebView),
                                  defaultValue: default);

  public bool IsTrackingAllowed
  {
    get { return (bool)GetValue(IsTrackingAllowedProperty); }
    set { SetValue(IsTrackingAllowedProperty, value); }
  }

  #endregion

  public bool CanNavigateBack { get; set; } = false;
  public bool CanNavigateForward { get; set; } = false;

  public event EventHandler<TalvabexWebViewErrorEventArgs> WebViewError;

  public event EventHandler<JavaScriptActionEventArgs> JavaScriptAction;

  public event EventHandler<EvaluateJavaScriptAsyncRequest> RequestEvaluateJavaScript;

  public event EventHandler<WebNavigatingEventArgs> TalvabexWebViewOnNavigating;

  public event EventHandler<WebNavigatedEventArgs> TalvabexWebViewOnNavigated;

  public TalvabexWebView() : base()
  {
    // Where MAUI's own web view handler runs (not Android's TalvabexAndroidWebViewClient), its
    // navigation events are relayed the same way.
    Navigating += InvokeOnNavigating;
    Navigated += InvokeOnNavigated;
  }

  /// <summary>
  /// Exceptions thrown by subscribers are logged and swallowed, so they never reach the web view's
  /// event dispatch. If MobileApp.Instance is null, the exception is dropped without logging.
  /// </summary>
  public void InvokeOnNavigated(object sender, WebNavigatedEventArgs e)
  {
    try
    {
      TalvabexWebViewOnNavigated?.Invoke(sender, e);
    }
    catch (Exception ex)
    {
      MobileApp.Instance?.LogException(ex);
    }
  }
  /// <summary>
  /// Same relay and logging rule as the navigated case, applied to navigation that is starting.
  /// </summary>
  public void InvokeOnNavigating(object sender, WebNavigatingEventArgs e)
  {
    try
    {
      TalvabexWebViewOnNavigating?.Invoke(sender, e);
    }
    catch (Exception ex)
    {
      MobileApp.Instance?.LogException(ex);
    }
  }

  /// <summary>
  /// Unlike the navigation relays, there is no catch here, so subscriber exceptions propagate to
  /// the caller.
  /// </summary>
  public void InvokeWebViewError(object sender, TalvabexWebViewErrorEventArgs e)
  {
    WebViewError?.Invoke(sender, e);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public event EventHandler<EventArgs> ScrollToTopRequest;

  public void ScrollToTop()
  {
    // Raised with this control as sender and empty arguments.
    ScrollToTopRequest?.Invoke(this, EventArgs.Empty);
  }

  /// <summary>
  /// Wraps the raw string in new event arguments; the sender is always this control.
  /// </summary>
  public void InvokeAction(string data)
  {
    JavaScriptAction?.Invoke(this, new JavaScriptActionEventArgs(data));
  }

  public void EvaluateJavaScriptAsync(EvaluateJavaScriptAsyncRequest request)
  {
    // Returns right after raising the event and evaluates no script here; the subscriber receives
    // the request object and handles it.
    RequestEvaluateJavaScript?.Invoke(this, request);
  }

}
