using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Messages;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestDetailsViewModel : TalvabexViewModel
{
	#region Constructors

	public TestDetailsViewModel()
	{
		// The title is fixed and does not come from any parameter.
		Title = "Details Page";
	}

    #endregion

    #region Commands

    [RelayCommand]
    private void SwitchToTheater()
    {
        try
        {
            // Send the message to switch the main page's selected tab (index) to the Theater's page tab
            WeakReferenceMessenger.Default.Send(new MainPageGoToTabMessage(MainPageTab.Theaters));
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error: " + ex.Message);
        }
    }


    #endregion
}
