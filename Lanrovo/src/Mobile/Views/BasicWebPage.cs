using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// The app's web view page for a plain address (BasicWebViewModel.Parameters.WebUrl).
/// </summary>
public class BasicWebPage : TalvabexWebViewPage<BasicWebViewModel>
{
}
