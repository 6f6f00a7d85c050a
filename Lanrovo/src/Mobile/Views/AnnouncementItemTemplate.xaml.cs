namespace Lanrovo.Mobile.Views;

/// <summary>
/// One line of a benefits list; its binding context is the benefit text.
/// </summary>
public partial class AnnouncementItemTemplate : ContentView
{
    public AnnouncementItemTemplate()
    {
        InitializeComponent();
    }
}
