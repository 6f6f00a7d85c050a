/*
 * Holds a movie id, theater and date fixed at construction. Its NavigateToDetails method, exposed
 * by the RelayCommand attribute as a generated command, opens the movie detail page and passes
 * those three values unchanged as navigation parameters.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels;

public partial class MovieVRShowtimeViewModel : TalvabexViewModel
{
    private readonly int _lanrovoId;
    private readonly BasicTheater _theater;
    private readonly DateTime _selectedDate;

    public MovieVRShowtimeViewModel(int lanrovoId, BasicTheater theater, DateTime selectedDate)
    {
        _lanrovoId = lanrovoId;
        _theater = theater;
        _selectedDate = selectedDate;
    }

    [RelayCommand]
    private async Task NavigateToDetails()
    {
        await Navigate<MovieDetailViewModel, MovieDetailViewModel.Parameters>(new MovieDetailViewModel.Parameters()
        {
            LanrovoId = _lanrovoId,
            Theater = _theater,
            SelectedDate = _selectedDate
        });
    }
}
