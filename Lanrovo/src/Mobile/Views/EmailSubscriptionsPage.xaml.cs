/*
 * Builds the page from its XAML markup, then binds it to the supplied view model.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class EmailSubscriptionsPage : TalvabexContentPage<EmailSubscriptionsViewModel>
{
    public EmailSubscriptionsPage(EmailSubscriptionsViewModel vm) : base()
    {
        InitializeComponent();
        // Set after InitializeComponent, so markup bindings resolve against this view model.
        BindingContext = vm;
    }
}
