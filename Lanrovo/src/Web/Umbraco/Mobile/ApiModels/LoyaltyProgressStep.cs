/*
 * Describes one named progress step, its display value and whether it is complete.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class LoyaltyProgressStep
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public bool IsComplete { get; set; }
    }
}
