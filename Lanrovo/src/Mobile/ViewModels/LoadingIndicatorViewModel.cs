/*
 * A data-free row that list code finds, counts and removes by its type alone.
 */
namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// LoadingIndicatorViewModel.
    /// </summary>
    public class LoadingIndicatorViewModel
    {
        public LoadingIndicatorViewModel()
        {
        }
    }
}
