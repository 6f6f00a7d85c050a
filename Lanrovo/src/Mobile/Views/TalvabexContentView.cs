using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Base of the app's views and list templates. Its view model is its binding context; the page
/// that holds it calls Stop and ApplyTheme.
/// </summary>
public class TalvabexContentView : ContentView, ITalvabexView
{
    /// <summary>
    /// Setting it sets BindingContext, then calls OnViewModelSet.
    /// </summary>
    public ITalvabexViewModel ViewModel
    {
        get => BindingContext as ITalvabexViewModel;
        set
        {
            BindingContext = value;
            OnViewModelSet();
        }
    }

    protected virtual void OnViewModelSet() { }

    public virtual void ApplyTheme(AppTheme theme) { }

    public virtual void Stop() { }
}

public class TalvabexContentView<TViewModel> : TalvabexContentView, ITalvabexView<TViewModel>
    where TViewModel : class, ITalvabexViewModel
{
    public new TViewModel ViewModel
    {
        get => base.ViewModel as TViewModel;
        set => base.ViewModel = value;
    }
}
