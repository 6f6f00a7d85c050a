/*
 * Pairs a title with description text.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Message
    {
        public string Title { get; set; }

        public string Description { get; set; }
    }
}
