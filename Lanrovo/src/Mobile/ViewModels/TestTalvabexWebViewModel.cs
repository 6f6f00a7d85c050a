/*
 * Points the base web view at a local server address as soon as the view model is constructed.
 */
namespace Lanrovo.Mobile.ViewModels;

public class TestTalvabexWebViewModel : TalvabexWebViewModel
{
	#region Constructors

	public TestTalvabexWebViewModel() : base()
	{
		LoadWebViewUrl();
	}

    #endregion

    #region Private methods

    private void LoadWebViewUrl()
    {
        WebViewUrl = "http://localhost:5271";
    }

    #endregion
}
