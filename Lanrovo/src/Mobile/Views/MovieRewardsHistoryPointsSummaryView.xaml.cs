/*
 * Widens the pending-points or expiring-points labels in their Grid when only one of the two is
 * shown, so the visible pair spans columns 0 and 1. The layout is applied when a view model is
 * assigned, but only if it is already initialized, and again on each expand toggle.
 */
using System;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovieRewardsHistoryPointsSummaryView : TalvabexContentView<MovieRewardsHistoryPointsViewModel>
    {
        /// <summary>
        /// Holds the view model reference so the toggle handler can use it; stays null until a
        /// non-null ViewModel is seen.
        /// </summary>
        private MovieRewardsHistoryPointsViewModel _vm = null;

        public MovieRewardsHistoryPointsSummaryView()
        {
            InitializeComponent();
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            if (ViewModel != null)
            {
                _vm = ViewModel;

                // Before initialization the flags are not yet applied; the next toggle updates the
                // layout.
                if (ViewModel.IsInitialized)
                {
                    UpdatePendingPointsColumns();
                }
            }
        }

        protected void OnExpandToggle(object sender, EventArgs e)
        {
            // Fills the reference on first use if the toggle fires before one was stored.
            if (_vm == null)
            {
                _vm = ViewModel;
            }

            if (_vm != null)
            {
                UpdatePendingPointsColumns();
            }
        }

        private void UpdatePendingPointsColumns()
        {
            // If pending is true and expiring is false, both pending labels move to column 0 with
            // span 2.
            if (_vm.ShowPendingPoints && !_vm.ShowExpiringPoints)
            {
                Grid.SetColumn(lblPendingPoints, 0);
                Grid.SetColumnSpan(lblPendingPoints, 2);
                Grid.SetColumn(lblPendingPointsMessage, 0);
                Grid.SetColumnSpan(lblPendingPointsMessage, 2);
            }
            // When both flags or neither are set, neither branch runs and the labels keep their
            // placement.
            if (!_vm.ShowPendingPoints && _vm.ShowExpiringPoints)
            {
                Grid.SetColumn(lblExpiringPoints, 0);
                Grid.SetColumnSpan(lblExpiringPoints, 2);
                Grid.SetColumn(lblExpiringPointsMessage, 0);
                Grid.SetColumnSpan(lblExpiringPointsMessage, 2);
            }
        }
    }
}
