using System;
using System.Collections.Generic;

namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// ViewModel for the OmniSearch Reward Result
    /// </summary>
    public class OmniSearchRewardResultViewModel : TalvabexViewModel<OmniSearchRewardResultViewModel.Parameters>
    {
        /// <summary>
        /// Object to hold the list of rewards to display
        /// </summary>
        public List<OmniSearchRewardItemViewModel> Rewards { get; set; }

        /// <summary>
        /// Default constructor for the OmniSearchRewardResultViewModel class
        /// </summary>
        public OmniSearchRewardResultViewModel()
        {
            Title = "Rewards";
        }

        /// <summary>
        /// Method to prepare the view model with the expected parameters
        /// </summary>
        /// <param name="parameter">Parameters object the Rewards list to be bound to view model.</param>
        public override void Prepare(OmniSearchRewardResultViewModel.Parameters parameter)
        {
            // With a null parameter Rewards stays as it was, which is null on a fresh instance.
            if (parameter != null)
            {
                // The caller's list is assigned directly, so later changes to it show here too.
                Rewards = parameter.Rewards;
            }
        }

        /// <summary>
        /// Parameters object for <see cref="OmniSearchRewardResultViewModel"/>.
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// Parameters object the Rewards list to be used on this page.
            /// </summary>
            public List<OmniSearchRewardItemViewModel> Rewards { get; set; }

            /// <summary>
            /// Constructors the Parameters class for passing into the <see cref="OmniSearchRewardResultViewModel"/>
            /// </summary>
            public Parameters()
            {
                // An empty default keeps Rewards non-null when the caller sets nothing.
                Rewards = new List<OmniSearchRewardItemViewModel>();
            }
        }
    }
}
