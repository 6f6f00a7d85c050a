/*
 * Prepares a page for modal display: it hides the back button and replaces all toolbar items with
 * one Close item that pops the modal.
 */
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Extensions;

public static class ContentPageExtensions
{
    public static void AddModalClose(this ContentPage page)
    {
        NavigationPage.SetHasBackButton(page, false);

        page.ToolbarItems.Clear();
        page.ToolbarItems.Add(new ToolbarItem("Close", "ic_modal_close", () =>
        {
            page.Navigation.PopModalAsync();
        }));
    }
}
