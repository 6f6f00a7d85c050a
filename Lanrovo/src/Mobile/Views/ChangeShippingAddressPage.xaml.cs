/*
 * Page that loads its XAML layout and binds it to the view model passed in.
 */
namespace Lanrovo.Mobile.Views;


public partial class ChangeShippingAddressPage : TalvabexContentPage<ViewModels.ChangeShippingAddressViewModel>
{
    public ChangeShippingAddressPage(ViewModels.ChangeShippingAddressViewModel vm)
    {
        InitializeComponent();
        this.BindingContext = vm;
    }
}
