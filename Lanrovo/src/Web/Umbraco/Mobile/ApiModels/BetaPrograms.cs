/*
 * Holds one feature flag, for loyalty rebranding, which is off by default.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class BetaPrograms
    {
        public bool LoyaltyRebranding { get; set; }
    }
}
