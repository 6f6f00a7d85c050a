/*
 * Gives the web view page a typed view model. The new ViewModel property casts the base page's
 * view model to TViewModel, yielding null when it is another type, and stores assignments back on
 * the base.
 */
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public class TalvabexWebViewPage<TViewModel> : TalvabexWebViewPage, ITalvabexView<TViewModel>, ITalvabexView where TViewModel : TalvabexWebViewModel, ITalvabexViewModel
{
    #region Properties

    /// <summary>
    /// Gets or sets the view model.
    /// </summary>
    public new TViewModel ViewModel
    {
        get => base.ViewModel as TViewModel;
        set => base.ViewModel = value;
    }
    #endregion
}
