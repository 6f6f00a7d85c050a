namespace Lanrovo.Mobile.ViewModels;

/// <summary>
/// An information page (terms, privacy policy, ratings and the like) shown in the app's web view
/// under its own title.
/// </summary>
public class AboutDetailViewModel : TalvabexWebViewModel<AboutDetailViewModel.Parameters>
{
    public class Parameters
    {
        public string AboutUrl { get; set; }
        public string AboutTitle { get; set; }

        /// <summary>
        /// False when the page is opened over a modal that must stay open (the agreement), so
        /// going back closes only this page.
        /// </summary>
        public bool CanDismissModal { get; set; } = true;

        /// <summary>
        /// False keeps the tracking consent off for this page (the privacy policy shown from the
        /// tracking prompt).
        /// </summary>
        public bool ShouldSetTrackingPermission { get; set; } = true;
    }

    public override void Prepare(Parameters parameter)
    {
        Title = parameter.AboutTitle;
        WebViewUrl = parameter.AboutUrl;
        if (!parameter.CanDismissModal)
        {
            InModalNavigation = false;
        }
        if (!parameter.ShouldSetTrackingPermission)
        {
            ShouldSetTrackingPermission = false;
            IsTrackingAllowed = false;
        }
    }
}
