/*
 * Search outcomes ordered None, Partial, Complete; None is zero and the default.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public enum TheaterSearchStatus
    {
        None = 0,
        Partial,
        Complete
    }
}
