/*
 * Shows a list of city results passed in through Parameters and closes itself when a
 * CityStateLocationMessage is sent. The constructor subscribes to that message and Stop removes
 * the subscription.
 */
using Lanrovo.Mobile.Messages;
using CommunityToolkit.Mvvm.Messaging;

namespace Lanrovo.Mobile.ViewModels
{
    public class OmniSearchCityResultViewModel : TalvabexViewModel<OmniSearchCityResultViewModel.Parameters>
    {
        public List<LocationViewModel> Cities { get; set; }

        public OmniSearchCityResultViewModel()
        {
            Title = "Cities";

            WeakReferenceMessenger.Default.Register<CityStateLocationMessage>(this, async (r, msg) =>
            {
                await Close();
            });
        }

        public override void Prepare(Parameters parameter)
        {
            // A null parameter leaves Cities as it was, which is null if nothing set it before.
            if (parameter != null)
            {
                Cities = parameter.Cities;
            }
        }

        public override void Stop()
        {
            base.Stop();
            // Removes every messenger registration for this instance, so a later message no longer
            // triggers Close.
            WeakReferenceMessenger.Default.UnregisterAll(this);
        }

        public class Parameters
        {
            public List<LocationViewModel> Cities { get; set; }

            public Parameters()
            {
                Cities = new List<LocationViewModel>();
            }
        }
    }
}
