/*
 * Test home screen that keeps an optional Id from its navigation parameters and offers commands to
 * close itself, open the details view, or ask the main page to switch tabs through a message.
 */
using Lanrovo.Mobile.Enums;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.Messages;
using CommunityToolkit.Mvvm.Input;
namespace Lanrovo.Mobile.ViewModels;

public partial class TestHomeViewModel : TalvabexViewModel<TestHomeViewModel.Parameters>
{
    public class Parameters
    {
        public int Id { get; set; }
    }
    
    public int Id { get; set; }
    
    public TestHomeViewModel()
    {
        Title = "Test Home";
    }

    public override void Prepare(Parameters parameter)
    {
        // A null parameter leaves Id at its default of 0.
        if (parameter != null)
        {
            Id = parameter.Id;
        }
    }

    public override Task Initialize()
    {
        return base.Initialize();
    }

    [RelayCommand]
    async Task CloseMe() 
    {
        await Close();
    }

    [RelayCommand]
    void NavMovies()
    {
        // The tab switch is broadcast on the default messenger, so it takes effect only if a
        // recipient is registered for MainPageGoToTabMessage.
        WeakReferenceMessenger.Default.Send(new MainPageGoToTabMessage(MainPageTab.Movies));
    }

    [RelayCommand]
    void SwitchToTheater()
    {
        WeakReferenceMessenger.Default.Send(new MainPageGoToTabMessage(MainPageTab.Theaters));
    }

    [RelayCommand]
    async Task NavDetails()
    {
        await Navigate<TestDetailsViewModel>();
    }
}
