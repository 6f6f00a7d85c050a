/*
 * Event arguments carrying whether the web view can go back, the current app theme and a handler.
 * All three are set by the constructor, and the setters are open only to subclasses.
 */
using System;
using Microsoft.Maui.ApplicationModel;

namespace Lanrovo.Mobile.CustomElements;

public class TalvabexWebNavigatedEventArgs : EventArgs
{
  public bool CanGoBack { get; protected set; }
  public AppTheme CurrentTheme { get; protected set; }
  public EventHandler OnCanGoBackAction { get; protected set; }

  public TalvabexWebNavigatedEventArgs(bool canGoBack,
                                  AppTheme currentTheme,
                                  EventHandler onCanGoBack)
  {
    CanGoBack = canGoBack;
    CurrentTheme = currentTheme;
    OnCanGoBackAction = onCanGoBack;
  }
}
