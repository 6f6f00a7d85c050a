/*
 * Shows a search result's reward image, using a shared no-reward image while loading, on load
 * failure, or when there is no image URL.
 */
using System.Diagnostics.CodeAnalysis;
using Lanrovo.Mobile.ViewModels;
using FFImageLoading.Maui;
using FFImageLoading.Work;

namespace Lanrovo.Mobile.Views;

public partial class OmniSearchRewardItemView : TalvabexContentView<OmniSearchRewardItemViewModel>
{
    public OmniSearchRewardItemView()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // The placeholders are reset on every binding change, before the source is picked.
        var missingImageSource = App.Current.NamedResources.no_reward_image;
        RewardImage.ErrorPlaceholder = missingImageSource;
        RewardImage.LoadingPlaceholder = missingImageSource;
        // A null view model, null reward or empty URL all fall through to the placeholder.
        if (!string.IsNullOrEmpty(ViewModel?.Reward?.ImageUrl))
        {
            RewardImage.Source = ViewModel.Reward.ImageUrl;
        }
        else
        {
            RewardImage.Source = missingImageSource;
        }
    }
}
