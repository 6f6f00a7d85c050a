namespace Lanrovo.Mobile.Views;

/// <summary>
/// Asks for a mobile number and texts the order's tickets to it; its binding context is a
/// TextMyTicketsPopupViewModel.
/// </summary>
public partial class TextMyTicketsPopupPage
{
    public TextMyTicketsPopupPage()
    {
        InitializeComponent();
    }
}
