using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Picks the row for a benefits list item: a program's benefit group, or a single benefit line.
/// </summary>
public class BenefitDisplayTemplateSelector : DataTemplateSelector
{
    private readonly DataTemplate _benefitsTemplate = new(typeof(MovieRewardsCurrentBenefitsView));
    private readonly DataTemplate _lineTemplate = new(typeof(AnnouncementItemTemplate));

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        => item is Benefits ? _benefitsTemplate : _lineTemplate;
}
