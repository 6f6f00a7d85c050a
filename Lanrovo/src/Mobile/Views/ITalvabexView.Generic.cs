/*
 * Narrows ViewModel to a typed view model by hiding the base property with new.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
	public interface ITalvabexView<TViewModel> : ITalvabexView where TViewModel : class, ITalvabexViewModel
	{
		new TViewModel ViewModel { get; set; }
	}
}
