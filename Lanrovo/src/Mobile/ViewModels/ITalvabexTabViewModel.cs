/*
 * Tab view model contract: async setup, analytics tracking and navigation by a string tag.
 */
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels
{
	public interface ITalvabexTabViewModel
	{
		bool IsInitialized { get; }

		Task Initialize();

		void TrackAnalytics();

        void GoToTag(string tag);
    }
}
