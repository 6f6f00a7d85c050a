/*
 * Destination pages numbered 1 to 4, so a default zero matches no member.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public enum TargetPage
    {
        Home = 1,
        Movies = 2,
        Movie = 3,
        MovieRewards = 4
    }
}
