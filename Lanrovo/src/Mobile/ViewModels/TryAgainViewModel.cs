/*
 * Mirrors an owner view model's ShowTryAgain flag and exposes the retry command, with optional
 * header and help text. The constructor copies the owner's current value first, then listens to
 * the owner's PropertyChanged so later changes follow.
 */
using System.Windows.Input;

namespace Lanrovo.Mobile.ViewModels;

public class TryAgainViewModel : TalvabexViewModel 
{
    private readonly TalvabexViewModel _showTryAgainViewModel;

    public TryAgainViewModel(TalvabexViewModel showTryAgainViewModel, ICommand tryAgainCommand)
    {
        _showTryAgainViewModel = showTryAgainViewModel;
        TryAgainCommand = tryAgainCommand;
        
        // Copied before subscribing so the wrapper starts in step even if the owner never raises a
        // change.
        ShowTryAgain = _showTryAgainViewModel.ShowTryAgain;
        // Get any changes to show try again from the owner viewmodel
        _showTryAgainViewModel.PropertyChanged += HandleOwnerPropertyChanged;
    }

    public TryAgainViewModel(TalvabexViewModel showTryAgainViewModel, ICommand tryAgainCommand, string tryAgainHeaderText, string tryAgainHelpText)
        : this(showTryAgainViewModel, tryAgainCommand)
    {
        TryAgainHeaderText = tryAgainHeaderText;
        TryAgainHelpText = tryAgainHelpText;
    }

    private void HandleOwnerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs eventArgs)
    {
        // Other owner property changes are ignored; only ShowTryAgain is copied across.
        if (eventArgs.PropertyName == nameof(ShowTryAgain))
        {
            ShowTryAgain = _showTryAgainViewModel.ShowTryAgain;
        }
    }
}
