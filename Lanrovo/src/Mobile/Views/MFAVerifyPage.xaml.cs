/*
 * Moves keyboard focus to the code entry when the view model's verify-method selection flag
 * changes while the code stack is visible.
 */
using System.ComponentModel;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;

public partial class MFAVerifyPage : TalvabexEntryPage<MFAVerifyViewModel>
{
    public MFAVerifyPage()
    {
        try
        {
            InitializeComponent();
        }
        catch (Exception ex)
        {
            // The exception is logged and not rethrown, so construction still completes.
            MobileApp.Instance.LogException(ex);
        }
    }

    protected override void OnViewModelSet()
    {
        base.OnViewModelSet();
        // Subscribed once the view model is assigned.
        ViewModel.PropertyChanged += ViewModel_PropertyChanged;
    }

    void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ViewModel.ShowVerifyMethodSelection) && VerifyCodeStack.IsVisible)
        {
            verificationCodeEntry.Entry.Focus();
        }
    }
}
