/*
 * Defines the theme label styles and font families that labels choose from. Neither enum sets
 * explicit values, so each member is numbered by its position in the list.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Lanrovo.Mobile.Utilities;

namespace Lanrovo.Mobile.CustomElements
{
    /// <summary>
    /// Values count from zero in declaration order: Default is 0, Header 1, and
    /// LabelDarkLargeMedium 61. Inserting a member mid-list renumbers every later one, so anything
    /// that stores or compares these numbers breaks unless new styles go at the end.
    /// </summary>
    public enum ThemeLabelStyle
    {
        Default,
        Header,
        HeaderLarge,
        HeaderBig,
        HeaderLight,
        MembershipDesc,
        DashboardTitle,
        DashboardDescription,
        BulletText,
        CardHeaderLarge,
        CardHeader,
        BulletTextGray,
        CTAButton,
        RewardTitlePrimary,
        RewardDescText,
        RewardExpirationText,
        RewardTitle,
        CTAText,
        BodyText,
        BodyTextBold,
        ItemTitle,
        RewardStatusPrimary,
        RewardStatus,
        Subtitle,
        DescriptionText,
        PrintType,
        Regular14,
        MovieSynopsis,
        RecommendedforYou,
        CategorySelected,
        Category,
        Details,
        WelcomeBackFAQ,
        MovieTitle,
        DescriptionHeader16,
        DescriptionText16,
        EventInfo,
        EventInfoBold,
        EventInfoDarker,
        EventInfoSecondary,
        SectionHeading,
        MediumBodyText,
        SmallBodyText,
        LoyaltyOutOfStockText,
        /// <summary>
        /// Platinum variants from here on mirror earlier styles under new numbers; HeaderPlatinum
        /// is 44 while Header stays 1.
        /// </summary>
        HeaderPlatinum,
        CTATextPlatinum,
        TicketEventInfo,
        MembershipDescPlatinum,
        DashboardTitlePlatinum,
        DashboardDescriptionPlatinum,
        CategorySelectedPlatinum,
        BulletTextGrayPlatinum,
        RewardTitlePlatinum,
        EventInfoPlatinum,
        RewardTitlePrimaryPlatinum,
        ExtraLargeLabelStylePlatinum,
        BodyTextStylePlatinum,
        BodyTextBoldPlatinum,
        BodySmallMedium,
        BodyLargeMedium,
        LabelDarkSmallMedium,
        LabelDarkLargeMedium
    }

    /// <summary>
    /// Regular is 0, Medium 1 and Bold 2.
    /// </summary>
    public enum ThemeFontFamily
    {
        Regular,
        Medium,
        Bold
    }
}
