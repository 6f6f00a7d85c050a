/*
 * Shows one location as a list item and, when tapped, runs the selection command of its bound view
 * model.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views.Common;
    
public partial class LocationListItemView : TalvabexContentView<LocationViewModel>
{
    public LocationListItemView()
    {
        InitializeComponent();
    }

    protected void OnLocationTapped(object sender, EventArgs args)
    {
        ViewModel.LocationSelectedCommand.Execute(null);
    }
}
