/*
 * Watch list screen that keeps its embedded push-notification prompt view in step with the view
 * model and sends swiped items to the delete command.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class WatchListPage : TalvabexContentPage<WatchListViewModel>
{
    public WatchListPage()
    {
        InitializeComponent();
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();

        // Subscribed here and removed in Stop, so the handler does not outlive the page.
        ViewModel.PropertyChanged += ViewModel_PropertyChanged;
    }

    void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ViewModel.DismissiblePushNotificationPromptViewModel))
        {
            dismissiblePushNotificationPromptView.ViewModel = ViewModel.DismissiblePushNotificationPromptViewModel;
        }
    }
    
    public override void Stop()
    {
        base.Stop();
        ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
    }

    void SwipeItem_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (sender is SwipeItem swipeItem)
            {
                // The swipe item's binding context is passed as the item to delete.
                var currentItem = swipeItem.BindingContext;
                ViewModel.DeleteItemCommand.Execute(currentItem);
            }
        }
        catch (Exception ex)
        {
            // Errors are logged, not rethrown, so a failed delete does not escape the click
            // handler.
            MobileApp.Instance.LogException(ex);
        }
    }
}
