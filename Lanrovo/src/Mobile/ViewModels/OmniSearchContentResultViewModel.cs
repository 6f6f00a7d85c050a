/*
 * Holds the full list of content-page search results for a page titled "Pages". Prepare takes the
 * list reference from a Parameters object, which OmniSearchResultsViewModel builds from its
 * content-page results.
 */
using System.Collections.Generic;

namespace Lanrovo.Mobile.ViewModels
{
    public class OmniSearchContentResultViewModel : TalvabexViewModel<OmniSearchContentResultViewModel.Parameters>
    {
        public List<OmniSearchContentPageItemViewModel> ContentPages { get; set; }

        public OmniSearchContentResultViewModel()
        {
            Title = "Pages";
        }

        public override void Prepare(OmniSearchContentResultViewModel.Parameters parameter)
        {
            // A null parameter leaves ContentPages unchanged, which is null on a new instance.
            if (parameter != null)
            {
                ContentPages = parameter.ContentPages;
            }

        }

        public class Parameters
        {
            public List<OmniSearchContentPageItemViewModel> ContentPages { get; set; }

            public Parameters()
            {
                ContentPages = new List<OmniSearchContentPageItemViewModel>();
            }

        }
    }
}
