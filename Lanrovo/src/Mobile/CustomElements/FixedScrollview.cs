/*
 * A ScrollView subclass with a handler that subscribes to its content's SizeChanged when Content
 * changes; the size handler's body is empty.
 */
using System;
using System.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;

namespace Lanrovo.Mobile.CustomElements;

public class FixedScrollview : ScrollView
{
  public FixedScrollview() : base()
  {
  }

  private void FixedScrollview_PropertyChanged(object sender, PropertyChangedEventArgs e)
  {
    // Subscribes only when the changed property is Content and the new content is not null.
    if ("Content".Equals(e.PropertyName) && this.Content != null)
    {
      this.Content.SizeChanged += Content_SizeChanged;
    }
  }

  private void Content_SizeChanged(object sender, EventArgs e)
  {
  }
}
