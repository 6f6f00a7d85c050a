/*
 * Holds the text shown as a section heading.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Lanrovo.Mobile.ViewModels;

public partial class SectionHeaderViewModel : TalvabexViewModel
{
    [ObservableProperty]
    string _sectionHeaderText = default!;
    public SectionHeaderViewModel() { }
}
