/*
 * Page typed by SelectCalendarViewModel through its base class; its constructor only loads the
 * XAML layout.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class SelectCalendarPage : TalvabexContentPage<SelectCalendarViewModel>
{
    public SelectCalendarPage()
    {
        InitializeComponent();
    }
}
