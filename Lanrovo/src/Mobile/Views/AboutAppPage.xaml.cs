/*
 * A page that binds an injected view model and forwards its trace-files switch toggles to that
 * view model's command.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class AboutAppPage : TalvabexContentPage<AboutAppViewModel>
{
	public AboutAppPage(AboutAppViewModel vm)
    {
        InitializeComponent();
        BindingContext = vm;
    }

    private void OnToggleTraceFiles(object sender, ToggledEventArgs e)
    {
        // Passes the switch's new on/off value as the command parameter, and skips the call if the
        // view model or command is null.
        ViewModel?.ToggleTraceFilesCommand?.Execute(e.Value);
    }
}
