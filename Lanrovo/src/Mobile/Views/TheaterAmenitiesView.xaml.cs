using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Amenities section of the theatre home.
/// </summary>
public partial class TheaterAmenitiesView : TalvabexContentView<TheaterAmenitiesViewModel>
{
    public TheaterAmenitiesView()
    {
        InitializeComponent();
    }
}
