/*
 * Adds Prepare, which hands a typed parameter to the view model.
 */
namespace Lanrovo.Mobile.ViewModels
{
    public interface ITalvabexViewModel<TParameter> : ITalvabexViewModel
    {
        void Prepare(TParameter parameter);
    }
}
