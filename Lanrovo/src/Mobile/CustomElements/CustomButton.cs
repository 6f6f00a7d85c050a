/*
 * Declares a Button subclass that adds no behavior to the MAUI Button.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lanrovo.Mobile.CustomElements;

public class CustomButton : Button
{
  public CustomButton() : base()
  {
  }
}
