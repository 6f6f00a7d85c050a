/*
 * Page typed by SavedCalendarViewModel through its generic base class.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class SavedCalendarPage : TalvabexContentPage<SavedCalendarViewModel>
{
    public SavedCalendarPage()
    {
        // Builds the controls declared in the paired XAML markup.
        InitializeComponent();
    }
}
