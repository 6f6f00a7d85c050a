/*
 * A promotion reduced to an Id, an image URL and a click-through URL.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Promotion
    {
        public int Id { get; set; }
        public string ImageUrl { get; set; }
        public string ClickUrl { get; set; }
    }
}
