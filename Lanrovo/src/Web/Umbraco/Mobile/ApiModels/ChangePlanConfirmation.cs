/*
 * Reports a plan change: a success flag plus confirmation header and text.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ChangePlanConfirmation
    {
        public bool Success { get; set; }
        public string ChangePlanConfirmationText { get; set; }
        public string ChangePlanConfirmationHeader { get; set; }
    }
}
