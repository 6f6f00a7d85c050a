using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lanrovo.Mobile.CustomElements;

/// <summary>
/// Arc-shaped progress meter for the tier progress card: the pending part is drawn behind the
/// current part, both from 0 to 1 along a 270-degree arc.
/// </summary>
public class ArcProgress : GraphicsView, IDrawable
{
  public double PendingProgress { get; private set; }

  public double Progress { get; private set; }

  public ArcProgress()
  {
    Drawable = this;
  }

  /// <summary>
  /// Moves both parts to their new values and redraws. The length and easing describe the
  /// on-screen animation, which the platform's renderer plays.
  /// </summary>
  public void ProgressAllTo(double pendingProgress, double progress, uint length, Easing easing)
  {
    PendingProgress = Math.Clamp(pendingProgress, 0, 1);
    Progress = Math.Clamp(progress, 0, 1);
    Invalidate();
  }

  public void Draw(ICanvas canvas, RectF dirtyRect)
  {
    float size = Math.Min(dirtyRect.Width, dirtyRect.Height) - 12;
    float x = dirtyRect.Center.X - size / 2, y = dirtyRect.Center.Y - size / 2;

    canvas.StrokeSize = 10;
    canvas.StrokeLineCap = LineCap.Round;
    canvas.StrokeColor = Colors.LightGray;
    canvas.DrawArc(x, y, size, size, 225, -45, true, false);
    canvas.StrokeColor = Colors.Gray;
    canvas.DrawArc(x, y, size, size, 225, 225 - (float)(270 * PendingProgress), true, false);
    canvas.StrokeColor = Colors.Black;
    canvas.DrawArc(x, y, size, size, 225, 225 - (float)(270 * Progress), true, false);
  }
}
