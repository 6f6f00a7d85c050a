using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.CustomElements
{
    /// <summary>
    /// Label that takes its Style from application resources by a LabelStyle enum value. Setting
    /// LabelStyle fires the property-changed callback, which calls ApplyStyle; ApplyStyle maps each
    /// enum value to a resource key, and TrySetStyle looks that key up in
    /// Application.Current.Resources and assigns it only when found. The callback runs only when
    /// the value changes, so a label left at ThemeLabelStyle.Default never calls ApplyStyle and
    /// keeps whatever Style it already had.
    /// </summary>
    public class ThemeLabel : Label
    {
        /// <summary>
        /// OneTime mode means a binding sets the value once and later source changes are not
        /// applied; direct sets and XAML values still raise the callback.
        /// </summary>
        public static readonly BindableProperty ThemeLabelStyleProperty = BindableProperty.Create(
        propertyName: nameof(LabelStyle),
        returnType: typeof(ThemeLabelStyle),
        declaringType: typeof(ThemeLabel),
        defaultValue: ThemeLabelStyle.Default,
        defaultBindingMode: BindingMode.OneTime,
        propertyChanged: (bindable, oldvalue, newvalue) => 
        {
            // The callback is static, so the label is recovered by casting the bindable object.
            var thisLabel = (ThemeLabel)bindable;
            thisLabel.ApplyStyle();
        });

        public ThemeLabelStyle LabelStyle
        {
            get { return (ThemeLabelStyle)GetValue(ThemeLabelStyleProperty); }
            set { SetValue(ThemeLabelStyleProperty, value); }
        }
        /// <summary>
        /// Nothing runs here; the style is applied only when LabelStyle changes, not at
        /// construction.
        /// </summary>
        public ThemeLabel() : base()
        {

        }
        /// <summary>
        /// Public, so the current LabelStyle can be re-applied at any time; each call repeats the
        /// resource lookup.
        /// </summary>
        public void ApplyStyle()
        {
            // Enum values with no case, such as Default, leave Style unchanged.
            switch(LabelStyle)
            {
                // Most keys follow the pattern "tl_" plus the enum member name plus "Style", so a
                // new member needs a matching resource under that key.
                case ThemeLabelStyle.Header:
                    TrySetStyle("tl_HeaderStyle");
                    break;
                case ThemeLabelStyle.HeaderLight:
                    TrySetStyle("tl_HeaderLightStyle");
                    break;
                case ThemeLabelStyle.HeaderLarge:
                    TrySetStyle("tl_HeaderLargeStyle");
                    break;
                case ThemeLabelStyle.HeaderBig:
                    TrySetStyle("tl_HeaderBigStyle");
                    break;
                case ThemeLabelStyle.MembershipDesc:
                    TrySetStyle("tl_MembershipDescStyle");
                    break;
                case ThemeLabelStyle.DashboardTitle:
                    TrySetStyle("tl_DashboardTitleStyle");
                    break;
                case ThemeLabelStyle.DashboardDescription:
                    TrySetStyle("tl_DashboardDescriptionStyle");
                    break;
                case ThemeLabelStyle.BulletText:
                    TrySetStyle("tl_BulletTextStyle");
                    break;
                case ThemeLabelStyle.CardHeaderLarge:
                    TrySetStyle("tl_CardHeaderLargeStyle");
                    break;
                case ThemeLabelStyle.CardHeader:
                    TrySetStyle("tl_CardHeaderStyle");
                    break;
                case ThemeLabelStyle.BulletTextGray:
                    TrySetStyle("tl_BulletTextGrayStyle");
                    break;
                case ThemeLabelStyle.CTAButton:
                    TrySetStyle("tl_CTAButtonStyle");
                    break;
                case ThemeLabelStyle.RewardTitlePrimary:
                    TrySetStyle("tl_RewardTitlePrimaryStyle");
                    break;
                case ThemeLabelStyle.RewardDescText:
                    TrySetStyle("tl_RewardDescTextStyle");
                    break;
                case ThemeLabelStyle.RewardExpirationText:
                    TrySetStyle("tl_RewardExpirationTextStyle");
                    break;
                case ThemeLabelStyle.DescriptionText:
                    TrySetStyle("tl_DescriptionTextStyle");
                    break;
                case ThemeLabelStyle.RewardTitle:
                    TrySetStyle("tl_RewardTitleStyle");
                    break;
                case ThemeLabelStyle.CTAText:
                    TrySetStyle("tl_CTATextStyle");
                    break;
                case ThemeLabelStyle.CategorySelected:
                    TrySetStyle("tl_CategorySelectedStyle");
                    break;
                case ThemeLabelStyle.Category:
                    TrySetStyle("tl_CategoryStyle");
                    break;
                case ThemeLabelStyle.BodyText:
                    TrySetStyle("tl_BodyTextStyle");
                    break;
                case ThemeLabelStyle.BodyTextBold:
                    TrySetStyle("tl_BodyTextBoldStyle");
                    break;
                case ThemeLabelStyle.ItemTitle:
                    TrySetStyle("tl_ItemTitleStyle");
                    break;
                case ThemeLabelStyle.RewardStatusPrimary:
                    TrySetStyle("tl_RewardStatusPrimaryStyle");
                    break;
                case ThemeLabelStyle.RewardStatus:
                    TrySetStyle("tl_RewardStatusStyle");
                    break;
                case ThemeLabelStyle.LoyaltyOutOfStockText:
                    TrySetStyle("tl_LoyaltyOutOfStockTextStyle");
                    break;
                // The key spells "For" with a capital F unlike the enum member; resource keys must
                // match this exact spelling.
                case ThemeLabelStyle.RecommendedforYou:
                    TrySetStyle("tl_RecommendedForYouStyle");
                    break;
                case ThemeLabelStyle.Subtitle:
                    TrySetStyle("tl_SubtitleStyle");
                    break;
                case ThemeLabelStyle.PrintType:
                    TrySetStyle("tl_PrintTypeStyle");
                    break;
                case ThemeLabelStyle.Regular14:
                    TrySetStyle("tl_Regular14Style");
                    break;
                case ThemeLabelStyle.MovieSynopsis:
                    TrySetStyle("tl_MovieSynopsisStyle");
                    break;
                case ThemeLabelStyle.Details:
                    TrySetStyle("tl_DetailsStyle");
                    break;
                case ThemeLabelStyle.WelcomeBackFAQ:
                    TrySetStyle("tl_WelcomeBackFAQStyle");
                    break;
                case ThemeLabelStyle.MovieTitle:
                    TrySetStyle("tl_MovieTitleStyle");
                    break;
                case ThemeLabelStyle.EventInfo:
                    TrySetStyle("tl_EventInfoStyle");
                    break;
                case ThemeLabelStyle.TicketEventInfo:
                    TrySetStyle("tl_TicketEventInfoStyle");
                    break;
                case ThemeLabelStyle.EventInfoBold:
                    TrySetStyle("tl_EventInfoBoldStyle");
                    break;
                case ThemeLabelStyle.EventInfoDarker:
                    TrySetStyle("tl_EventInfoDarkerStyle");
                    break;
                // This key has no "Style" suffix, unlike its neighbours, so the resource must be
                // named exactly tl_EventInfoSecondary.
                case ThemeLabelStyle.EventInfoSecondary:
                    TrySetStyle("tl_EventInfoSecondary");
                    break;
                case ThemeLabelStyle.SectionHeading:
                    TrySetStyle("tl_SectionHeadingStyle");
                    break;
                case ThemeLabelStyle.MediumBodyText:
                    TrySetStyle("tl_MediumBodyTextStyle");
                    break;
                case ThemeLabelStyle.SmallBodyText:
                    TrySetStyle("tl_SmallBodyTextStyle");
                    break;
                case ThemeLabelStyle.DescriptionHeader16:
                    TrySetStyle("tl_DescriptionHeader16Style");
                    break;
                case ThemeLabelStyle.DescriptionText16:
                    TrySetStyle("tl_DescriptionText16Style");
                    break;
                // Each Platinum member maps to its own tl_*PlatinumStyle key, so each needs its
                // own resource entry.
                case ThemeLabelStyle.HeaderPlatinum:
                    TrySetStyle("tl_HeaderPlatinumStyle");
                    break;
                case ThemeLabelStyle.CTATextPlatinum:
                    TrySetStyle("tl_CTATextPlatinumStyle");
                    break;
                case ThemeLabelStyle.MembershipDescPlatinum:
                    TrySetStyle("tl_MembershipDescPlatinumStyle");
                    break;
                case ThemeLabelStyle.DashboardTitlePlatinum:
                    TrySetStyle("tl_DashboardTitlePlatinumStyle");
                    break;
                case ThemeLabelStyle.DashboardDescriptionPlatinum:
                    TrySetStyle("tl_DashboardDescriptionPlatinumStyle");
                    break;
                case ThemeLabelStyle.CategorySelectedPlatinum:
                    TrySetStyle("tl_CategorySelectedPlatinumStyle");
                    break;
                case ThemeLabelStyle.BulletTextGrayPlatinum:
                    TrySetStyle("tl_BulletTextGrayPlatinumStyle");
                    break;
                case ThemeLabelStyle.RewardTitlePlatinum:
                    TrySetStyle("tl_RewardTitlePlatinumStyle");
                    break;
                case ThemeLabelStyle.EventInfoPlatinum:
                    TrySetStyle("tl_EventInfoPlatinumStyle");
                    break;
                case ThemeLabelStyle.RewardTitlePrimaryPlatinum:
                    TrySetStyle("tl_RewardTitlePrimaryPlatinumStyle");
                    break;
                // Shares the tl_RewardTitlePrimaryPlatinumStyle resource with
                // RewardTitlePrimaryPlatinum, so editing that resource changes both label styles.
                case ThemeLabelStyle.ExtraLargeLabelStylePlatinum:
                    TrySetStyle("tl_RewardTitlePrimaryPlatinumStyle");
                    break;
                // The enum member carries "Style" in its name, but the key is
                // tl_BodyTextPlatinumStyle, without a second "Style".
                case ThemeLabelStyle.BodyTextStylePlatinum:
                    TrySetStyle("tl_BodyTextPlatinumStyle");
                    break;
                case ThemeLabelStyle.BodyTextBoldPlatinum:
                    TrySetStyle("tl_BodyTextBoldPlatinumStyle");
                    break;
            }
        }
        /// <summary>
        /// Only the application-level dictionary is searched; a missing key leaves the current
        /// Style in place, and a found value that is not a Style throws InvalidCastException at the
        /// cast.
        /// </summary>
        private void TrySetStyle(string resourceName)
        {
            // Application.Current must exist when this runs, since its Resources are read
            // directly.
            if (Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(resourceName, out object s))
            {
                this.Style = (Microsoft.Maui.Controls.Style)s;
            }
        }
    }
}
