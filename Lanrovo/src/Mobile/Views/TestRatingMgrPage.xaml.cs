/*
 * Declares a page typed to TestRatingMgrViewModel, whose layout comes from its paired XAML markup.
 */
namespace Lanrovo.Mobile.Views;
using global::Lanrovo.Mobile.CustomElements;
using global::Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

public partial class TestRatingMgrPage : TalvabexContentPage<TestRatingMgrViewModel>
{


    public TestRatingMgrPage()
    {
        // Builds the XAML-declared controls; named elements are unset until this runs.
        InitializeComponent();
    }
}
