/*
 * Describes one featured entry that is either a movie, referenced by MovieId, or a promotion held
 * in Promo, as ItemType selects.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class FeaturedItem
    {
        public enum FeaturedItemType
        {
            Movie = 0,
            Promo = 1
        }

        public FeaturedItemType ItemType { get; set; }

        public int MovieId { get; set; }

        public Promotion Promo { get; set; }
    }
}
