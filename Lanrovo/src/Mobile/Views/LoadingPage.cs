namespace Lanrovo.Mobile.Views;

/// <summary>
/// Holds the main page's tab host until its tabs are built.
/// </summary>
public class LoadingPage : ContentPage
{
    public LoadingPage()
    {
        Title = "Loading";
        Content = new ActivityIndicator { IsRunning = true, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
    }
}
