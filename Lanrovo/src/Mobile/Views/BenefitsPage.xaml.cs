/*
 * MAUI page code-behind bound by type to BenefitsViewModel.
 */
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public partial class BenefitsPage : TalvabexContentPage<ViewModels.BenefitsViewModel>
{
    public BenefitsPage()
    {
        // Builds the controls declared in the page's XAML.
        InitializeComponent();
    }
}
