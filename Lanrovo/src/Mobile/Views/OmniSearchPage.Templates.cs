using Lanrovo.Mobile.Views.Common;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Item templates of the search result sections: each result kind has its item view.
/// </summary>
public partial class OmniSearchPage
{
    private object LoadMovieResultTemplate() => new OmniSearchMovieItemView();

    private object LoadTheaterResultTemplate() => new OmniSearchTheaterItemView();

    private object LoadRewardResultTemplate() => new OmniSearchRewardItemView();

    private object LoadContentPageResultTemplate() => new OmniSearchContentPageItemView();

    private object LoadCityResultTemplate() => new LocationListItemView();
}
