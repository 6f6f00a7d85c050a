/*
 * Hosts the movie sort and filter page, typed to SortFilterMoviesViewModel through its base class.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls.Platform;

namespace Lanrovo.Mobile.Views;

public partial class SortFilterMoviesPage : TalvabexContentPage<SortFilterMoviesViewModel>
{
    public SortFilterMoviesPage()
    {
        InitializeComponent();
    }
}
