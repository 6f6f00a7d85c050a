/*
 * Container that exposes its MAUI View, adds tab views at given indexes and clears them.
 */
namespace Lanrovo.Mobile.Views
{
    public interface ITalvabexTabContainerView
    {
        Microsoft.Maui.Controls.View View { get; }

        void AddTab(TalvabexTabView tabView, int tabIndex);

        void ClearTabs();
    }
}
