/*
 * An empty type with no state and only a parameterless constructor.
 */
namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// ListSeperatorViewModel.
    /// </summary>
    public class ListSeperatorViewModel
    {
        public ListSeperatorViewModel()
        {
        }
    }
}
