/*
 * Code-behind for a page that keeps the Android window in resize mode for the soft keyboard while
 * shown, and moves the phone entry's cursor to the end of its text when it gains focus; the focus
 * handler is attached on appearing and detached on disappearing.
 */
using System.Diagnostics.CodeAnalysis;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using WindowSoftInputModeAdjust = Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust;

namespace Lanrovo.Mobile.Views;

public partial class LoyaltySweepstakesPage : TalvabexEntryPage<LoyaltySweepstakesViewModel>
{
    public LoyaltySweepstakesPage()
    {
        InitializeComponent();
    }

    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        try
        {
            // The cursor move is queued on the dispatcher to run after the focus event returns.
            Dispatcher.Dispatch(() =>
            {
                // Null, empty or whitespace-only text leaves the cursor where it is.
                if (string.IsNullOrWhiteSpace(phoneEntry?.Entry?.Text))
                {
                    return;
                }
                // With text "0123" (length 4) the cursor goes to position 4, after the last
                // character.
                phoneEntry.Entry.CursorPosition = phoneEntry.Entry.Text.Length;
            });
        }
        catch (Exception ex)
        {
            MobileApp.Instance?.LogException(ex);
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        phoneEntry.Entry.Focused += Entry_Focused;
        // This setting applies to the whole app, so it is set back to Pan when the page
        // disappears.
        App.Current.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        phoneEntry.Entry.Focused -= Entry_Focused;
        App.Current.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
    }
}
