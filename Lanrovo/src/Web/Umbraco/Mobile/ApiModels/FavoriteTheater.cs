/*
 * Extends BasicTheater with an integer Rank and adds nothing else.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class FavoriteTheater : BasicTheater
    {
        public int Rank { get; set; }
    }
}
