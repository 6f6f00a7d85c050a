namespace Lanrovo.Mobile.Views;

/// <summary>
/// App icons by name, each with the image source of its file.
/// </summary>
public static class LanrovoAppIcons
{
    public static readonly AppIcon ic_membership = new("ic_membership.png");

    public record AppIcon(string FileName)
    {
        public ImageSource Source => ImageSource.FromFile(FileName);
    }
}
