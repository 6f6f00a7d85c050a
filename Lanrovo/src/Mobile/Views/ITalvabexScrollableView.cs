/*
 * Lets a view be told to scroll back to its top.
 */
namespace Lanrovo.Mobile.Views
{
    public interface ITalvabexScrollableView
    {
        void ScrollToTop();
    }
}
