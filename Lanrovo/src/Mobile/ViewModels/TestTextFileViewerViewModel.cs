using CommunityToolkit.Mvvm.ComponentModel;

namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// Shows the text of one file opened from the test file manager; the file name is the title.
/// </summary>
public partial class TestTextFileViewerViewModel : TalvabexViewModel<TestTextFileViewerViewModel.Parameters>
{
    public class Parameters
    {
        public string FileName { get; set; }

        public string FileContents { get; set; }
    }

    [ObservableProperty]
    string _fileContents;

    public override void Prepare(Parameters parameter)
    {
        Title = parameter.FileName;
        FileContents = parameter.FileContents;
    }
}
