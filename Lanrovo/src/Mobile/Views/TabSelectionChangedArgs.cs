/*
 * Carries the index of a newly tapped tab to tab selection listeners.
 */
namespace Lanrovo.Mobile.Views
{
    public class TabSelectionChangedArgs : EventArgs
    {
        public int NewTabIndex { get; set; }
    }
}
