/*
 * Shows a bulletin, choosing its icon from the bulletin type and, when the view model asks for
 * content only, removing the frame's spacing and adding a drop shadow. When the binding context
 * becomes a BulletinViewModel, the view styles itself at once if a bulletin is already loaded. It
 * then listens to PropertyChanged and restyles whenever TalvabexBulletin is set to a non-null
 * value. Stop detaches that listener.
 */
namespace Lanrovo.Mobile.Views;

using Lanrovo.Mobile.ViewModels;
using Lanrovo.Mobile.CustomElements;

public partial class BulletinView : TalvabexContentView<BulletinViewModel>
{
    /// <summary>
    /// Remembers which view model holds the handler, so a later context change can detach it and
    /// the old view model stops calling into this view.
    /// </summary>
    private BulletinViewModel _subscribedViewModel;

    public BulletinView()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // Only a BulletinViewModel context is taken up; any other context leaves the previous
        // subscription in place. A new one replaces the previous subscription.
        if (BindingContext is BulletinViewModel vm)
        {
            if (_subscribedViewModel != null)
            {
                _subscribedViewModel.PropertyChanged -= VM_PropertyChanged;
            }
            ViewModel = vm;

            if (ViewModel != null)
            {
                if (ViewModel.TalvabexBulletin != null)
                {
                    StyleBulletin();                
                }

                // The subscription comes after the initial styling, so a bulletin that is already
                // present is styled once here rather than through the handler.
                ViewModel.PropertyChanged += VM_PropertyChanged;
                _subscribedViewModel = ViewModel;
            }
        }
    }

    public override void Stop()
    {
        base.Stop();

        if (ViewModel != null)
        {
            ViewModel.PropertyChanged -= VM_PropertyChanged;
        }
    }

    private void VM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Setting the bulletin to null does not restyle, so the previous icon and layout stay as
        // they were.
        if (e.PropertyName == "TalvabexBulletin" && ViewModel.TalvabexBulletin != null)
        {
            StyleBulletin();
        }
    }

    private void StyleBulletin()
    {
        // Bulletin types other than these three leave the icon as it is.
        switch (ViewModel.TalvabexBulletin.Type)
        {
            case Lanrovo.Web.Umbraco.Mobile.ApiModels.BulletinType.Alert:
                // SetAppTheme takes the light-theme source first and the dark-theme source second.
                BulletinIcon.SetAppTheme(Image.SourceProperty, (FileImageSource)App.Current.NamedResources.warningIcon_1, (FileImageSource)App.Current.NamedResources.warningIcon_2);
                break;
            case Lanrovo.Web.Umbraco.Mobile.ApiModels.BulletinType.Information:
                BulletinIcon.IsVisible = false;
                break;
            case Lanrovo.Web.Umbraco.Mobile.ApiModels.BulletinType.Reminder:
                BulletinIcon.SetAppTheme(Image.SourceProperty, (FileImageSource)App.Current.NamedResources.calendarIcon_1, (FileImageSource)App.Current.NamedResources.calendarIcon_2);
                break;
        }

        // Content-only mode zeroes every margin and padding, so the shadow (offset 6,6, toward the
        // bottom right) is the frame's only outline.
        if (ViewModel.OnlyContent)
        {
            this.MainFrame.Margin = new Thickness(0, 0, 0, 0);
            this.MainFrame.Padding = new Thickness(0, 0, 0, 0);
            this.ContentStack.Margin = new Thickness(0, 0, 0, 0);
            this.MainFrame.Shadow = new Shadow
            {
                Brush = Brush.Black,
                Offset = new Point(6, 6),
                Opacity = 0.2f,
                Radius = 6
            };
        }        
    }
}
