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
#if ANDROID
        Android.Views.View Group = base.CreatePlatformView();
#else
        Android.Views.View Group = null;
#endif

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
