/*
 * Test movies page used to check bindings, holding sample text and items. The constructor builds a
 * FeaturedScrollerViewModel from the injected movies client. Initialize runs the base
 * initialization before initializing that scroller, and a command closes the page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestMoviesViewModel : TalvabexViewModel
{
    public int Id { get; set; }
    public List<string> Items { get; set; }

    [ObservableProperty]
    string someText = $"It's {DateTime.Now.ToShortTimeString()}! This is some text for the Test Movies ViewModel, just to check binding stuff is working.";

    [ObservableProperty]
    private FeaturedScrollerViewModel _featuredScrollerViewModel;

    public TestMoviesViewModel(IMoviesClient moviesClient)
    {
        Title = "Test Movies Page";
        Items = ["Uno 1", "Dos 2", "Tres 3", "Quatro 4"];
        FeaturedScrollerViewModel = new FeaturedScrollerViewModel(moviesClient);
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        // Runs only after the base initialization has finished.
        await FeaturedScrollerViewModel.Initialize();
    }

    [RelayCommand]
    async Task CloseMe()
    {
        await Close();
    }
}
