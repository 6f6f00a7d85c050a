/*
 * Holds a discount's numeric id, headline and description text.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Discount
    {
        public int Id { get; set; }

        public string Headline { get; set; }

        public string Description { get; set; }

    }
}
