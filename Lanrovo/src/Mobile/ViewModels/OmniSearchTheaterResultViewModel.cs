using System;
using System.Collections.Generic;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// ViewModel for the OmniSearch Theater Result
    /// </summary>
    public class OmniSearchTheaterResultViewModel : TalvabexViewModel<OmniSearchTheaterResultViewModel.Parameters>
    {
        /// <summary>
        /// Object to hold the list of theaters
        /// </summary>
        public List<TheaterItemViewModel> Theaters { get; set; }

        /// <summary>
        /// Default constructor for the OmniSearchTheaterResultViewModel class
        /// </summary>
        public OmniSearchTheaterResultViewModel()
        {
            Title = "Theatres";
        }

        /// <summary>
        /// Method to prepare the view model with the expected parameters
        /// </summary>
        /// <param name="parameter">Parameters object the Theatre list to be bound to view model.</param>
        public override void Prepare(OmniSearchTheaterResultViewModel.Parameters parameter)
        {
            // A null parameter skips assignment, leaving Theaters null on a new instance.
            if (parameter != null)
            {
                // The list is taken by reference from the search results page, not copied.
                Theaters = parameter.Theaters;
            }
        }

        /// <summary>
        /// Parameters object for <see cref="OmniSearchTheaterResultViewModel"/>.
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// Parameters object the theater list to be used on this page.
            /// </summary>
            public List<TheaterItemViewModel> Theaters { get; set; }

            /// <summary>
            /// Constructors the Parameters class for passing into the <see cref="OmniSearchTheaterResultViewModel"/>
            /// </summary>
            public Parameters()
            {
                // Defaults to an empty list so the page binds to no items instead of null.
                Theaters = new List<TheaterItemViewModel>();
            }

        }

    }
}
