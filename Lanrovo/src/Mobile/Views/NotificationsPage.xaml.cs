using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class NotificationsPage : TalvabexContentPage<NotificationsViewModel>
{
    public NotificationsPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Invoked from each row's Delete swipe item; the MenuItem inherits the row's
    /// LanrovoNotificationViewModel as BindingContext, and the command receives the underlying
    /// LanrovoNotification rather than the row view model.
    /// </summary>
    public void OnDelete(object sender, EventArgs e)
    {
        var item = sender as MenuItem;
        if (item != null)
        {
            var vm = item.BindingContext as LanrovoNotificationViewModel;
            if (vm != null)
            {
                ViewModel.DeleteNotificationCommand.Execute(vm.LanrovoNotification);
            }
        }
    }

    /// <summary>
    /// Tap is on the row's stack layout, not CollectionView selection, since SelectionMode is None;
    /// the detail command receives the row view model itself.
    /// </summary>
    void Item_Tapped(object sender, EventArgs e)
    {
        var item = sender as VerticalStackLayout;
        if (item != null)
        {
            var vm = item.BindingContext as LanrovoNotificationViewModel;
            if (vm != null)
            {
                ViewModel.ShowNotificationDetailCommand.Execute(vm);
            }
        }
    }
}
