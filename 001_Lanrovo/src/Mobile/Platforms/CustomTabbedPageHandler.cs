using Android.Views;
using Lanrovo.Mobile.Views;
using Microsoft.Maui.Handlers;

using ViewGroup = Android.Views.ViewGroup;

namespace Lanrovo.Mobile.Platforms;

public class CustomTabbedPageHandler : TabbedViewHandler
{
    public TalvabexTabbedNavPage _talvabexTabbedNavPage = null;
    protected override Android.Views.View CreatePlatformView()
    {
        Android.Views.View Group = base.CreatePlatformView();

        if (VirtualView is TalvabexTabbedNavPage tabbedNav)
        {
            _talvabexTabbedNavPage = tabbedNav;
        }

        return Group;
    }
    public void BOnNavigationItemReselected(IMenuItem item)
    {
        _talvabexTabbedNavPage?.SendPageReselected();
    }
}
