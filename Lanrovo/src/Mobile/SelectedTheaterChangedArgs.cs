using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile
{
    /// <summary>
    /// Carries the theater MobileApp.SetSelectedTheater has just made the selected one.
    /// </summary>
    public class SelectedTheaterChangedArgs : System.EventArgs
    {
        public BasicTheater SelectedTheater { get; set; }
    }
}
