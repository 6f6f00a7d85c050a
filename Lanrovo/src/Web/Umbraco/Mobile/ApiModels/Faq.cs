/*
 * Holds one question and its answer as a pair of strings.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Faq
    {
        public string Question { get; set; }
        public string Answer { get; set; }
    }
}
