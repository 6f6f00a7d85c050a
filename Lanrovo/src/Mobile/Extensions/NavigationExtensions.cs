/*
 * Navigation helpers: open a page as a modal inside its own navigation bar, push a page and
 * discard the history beneath it, and test whether a page sits at the stack root.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lanrovo.Mobile.Extensions;

public static class NavigationExtensions
{
    public static Task PushModalWithNavAsync(this INavigation navigation, ContentPage page, bool allowClose = true)
    {
        if (allowClose)
        {
            page.AddModalClose();
        }
        // The NavigationPage wrapper gives the modal a bar where the Close toolbar item can
        // appear.
        return navigation.PushModalAsync(new NavigationPage(page)
        {
            BarBackgroundColor = Colors.White,
            BarTextColor = Color.FromArgb("#BA111A")
        });
    }

    public static async Task PushAndClearAsync(this INavigation navigation, ContentPage page, bool addModalClose = false)
    {
        if (addModalClose)
        {
            page.AddModalClose();
        }
        await navigation.PushAsync(page);
        
        // Pages are removed only after the push, so something is always displayed. The earlier
        // pages are copied with ToList so the stack is not changed while it is being enumerated,
        // which leaves the new page as the only entry.
        var existingPages = navigation.NavigationStack.Take(navigation.NavigationStack.Count - 1).ToList();
        
        foreach (var existingPage in existingPages)
        {
            navigation.RemovePage(existingPage);
        }
    }

    public static bool IsRoot(this INavigation navigation, Page page)
    {
        if (navigation == null)
        {
            return false;
        }

        return navigation.NavigationStack.FirstOrDefault() == page;
    }
}
