/*
 * Pairs a view with its untyped view model and a Stop call.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views
{
	public interface ITalvabexView
	{
		ITalvabexViewModel ViewModel { get; set; }
		void Stop();
	}
}
