/*
 * Event arguments that carry one string payload, set by the constructor.
 */
using System;

namespace Lanrovo.Mobile.CustomElements;

public class JavaScriptActionEventArgs : EventArgs
{
  public string Payload { get; private set; }

  public JavaScriptActionEventArgs(string payload)
  {
    Payload = payload;
  }
}
