/*
 * Content page whose XAML layout is bound to a caller-supplied ContactUsViewModel.
 */
using CommunityToolkit.Maui.Extensions;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public partial class ContactUsPage : TalvabexContentPage<ContactUsViewModel>
    {
        public ContactUsPage(ContactUsViewModel vm)
        {
            InitializeComponent();
            // Set after InitializeComponent so the XAML bindings resolve against this view model.
            BindingContext = vm;
        }
    }
}
