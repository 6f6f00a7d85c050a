/*
 * Code-behind for a page of FAQ items, where tapping a question row toggles the expansion flag on
 * that row's own view model.
 */
namespace Lanrovo.Mobile.Views;
using System;
using Microsoft.Maui.Controls;
using Lanrovo.Mobile.ViewModels;

public partial class FAQListPage : TalvabexContentPage<FAQListViewModel>
{

    public FAQListPage()
    {
        InitializeComponent();
    }


    void OnQuestionTapped(object sender, EventArgs args)
    {
        // Taps from any other sender type, or with any other binding context, are ignored.
        if (sender is VerticalStackLayout layout)
        {
            if (layout.BindingContext is FAQViewModel vm)
            {
                vm.IsExpanded = !vm.IsExpanded;
            }
        }
    }
}
