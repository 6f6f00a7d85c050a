namespace Lanrovo.Mobile.ViewModels
{
    /// <summary>
    /// Marks a view model whose screen closes itself when the user signs out; TalvabexViewModel
    /// watches the sign-in state between Initialize and Stop.
    /// </summary>
    public interface ICloseOnSignOut
    {
    }
}
