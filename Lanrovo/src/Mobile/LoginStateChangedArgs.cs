/*
 * Event data telling handlers whether the user is now logged in.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile
{
    public class LoginStateChangedArgs : System.EventArgs
    {
        public bool IsLoggedIn { get; set; }
    }
}
