/*
 * Empty view model with no state or behaviour.
 */
namespace Lanrovo.Mobile.ViewModels
{
    public class SpacerViewModel
    {
        public SpacerViewModel()
        {
        }
    }
}
