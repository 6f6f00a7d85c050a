namespace Lanrovo.Web.Umbraco.Mobile.ApiModels.Interfaces
{
    /// <summary>
    /// Confirmation is a long, so numbers beyond the int range still fit.
    /// </summary>
    public interface IConfirmationMini
    {
        /// <summary>
        /// Confirmation number for a users pruchase as returned / created by the databasesite.
        /// </summary>
        long Confirmation { get; set; }
    } // interface
}
