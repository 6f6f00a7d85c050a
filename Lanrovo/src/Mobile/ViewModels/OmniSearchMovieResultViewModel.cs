/*
 * Holds the full movie result list for a page titled "Movies". Prepare fills it from a Parameters
 * object that OmniSearchResultsViewModel builds from all its movie results.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;


namespace Lanrovo.Mobile.ViewModels
{
    public class OmniSearchMovieResultViewModel : TalvabexViewModel<OmniSearchMovieResultViewModel.Parameters>
    {
        public List<OmniSearchMovieItemViewModel> Movies { get; set; }

        public OmniSearchMovieResultViewModel()
        {
            Title = "Movies";
        }

        public override void Prepare(OmniSearchMovieResultViewModel.Parameters parameter)
        {
            if (parameter != null)
            {
                Movies = parameter.Movies;
            }
        }

        public class Parameters
        {
            public List<OmniSearchMovieItemViewModel> Movies { get; set; }

            public Parameters()
            {
                // Starts empty, so a Parameters object built without setting Movies passes an
                // empty list rather than null.
                Movies = new List<OmniSearchMovieItemViewModel>();
            }

        }
    }
}
