using Microsoft.Maui.Graphics;

namespace Lanrovo.Mobile.Extensions;

public static class ColorExtensions
{

    // 1 - based on the documentation, below is the transformation from the 0 - 1 norm. Multiply by 255
    // 2 - converted to hex with "X2" formatting
    public static string GetHexValue(this Color color)
    {

        var red = (int)(color.Red * 255);
        var green = (int)(color.Green * 255);
        var blue = (int)(color.Blue * 255);
        var alpha = (int)(color.Alpha * 255);
        var hex = $"#{alpha:X2}{red:X2}{green:X2}{blue:X2}";
        return hex;
    }

    /// <summary>
    /// Returns #RRGGBB for HTML and CSS, where a leading alpha byte would be misread.
    /// </summary>
    public static string GetHexValueNoAlpha(this Color color)
    {

        var red = (int)(color.Red * 255);
        var green = (int)(color.Green * 255);
        var blue = (int)(color.Blue * 255);
        var hex = $"#{red:X2}{green:X2}{blue:X2}";
        return hex;
    }
}
