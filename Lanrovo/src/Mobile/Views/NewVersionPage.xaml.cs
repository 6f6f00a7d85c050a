/*
 * Page for NewVersionViewModel that loads its markup, then sets HideOmniSearch to true.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class NewVersionPage : TalvabexContentPage<NewVersionViewModel>
{
    public NewVersionPage()
    {
        InitializeComponent();
        HideOmniSearch = true;
    }
}
