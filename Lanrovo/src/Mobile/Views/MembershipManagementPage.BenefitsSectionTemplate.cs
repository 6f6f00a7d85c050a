/*
 * Builds the membership page's benefits section for a data template by returning a new
 * MovieRewardsCurrentBenefitsView tagged with a style identifier.
 */
using Lanrovo.Mobile.Constants;
using Lanrovo.Mobile.Extensions;
using Lanrovo.Mobile.Resources;
using Lanrovo.Mobile.ViewModels;
using Color = Microsoft.Maui.Graphics.Color;
using RowDefinition = Microsoft.Maui.Controls.RowDefinition;
using Rect = Microsoft.Maui.Graphics.Rect;

namespace Lanrovo.Mobile.Views;
public partial class MembershipManagementPage : TalvabexContentPage<MembershipManagementViewModel>
{
    private sealed class BenefitsSectionTemplate
    {
        /// <summary>
        /// Each call creates and returns a new view; nothing is cached between calls.
        /// </summary>
        internal object LoadDataTemplate()
        {
            MovieRewardsCurrentBenefitsView benefitsSection = new MovieRewardsCurrentBenefitsView();
            // Only fills an empty StyleId, so any identifier present after construction is kept.
            if (benefitsSection.StyleId == null)
            {
                benefitsSection.StyleId = "BenefitstSection";
            }
            return benefitsSection;
        }
    }
}
