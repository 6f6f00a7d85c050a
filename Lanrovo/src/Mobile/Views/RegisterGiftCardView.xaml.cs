/*
 * Moves keyboard focus in the gift card registration view when the view model's add-panel flag
 * changes. A new binding context subscribes the handler to PropertyChanged, and Stop detaches it;
 * a true flag focuses the name entry, a false one unfocuses both entries.
 */
using Lanrovo.Mobile.ViewModels;
using System.ComponentModel;

namespace Lanrovo.Mobile.Views;

public partial class RegisterGiftCardView : TalvabexContentView<YourGiftCardsViewModel>
{
    /// <summary>
    /// Kept so Stop can detach from the same view model; null until a matching context is bound.
    /// </summary>
    YourGiftCardsViewModel? _yourGiftCardsViewModel;
    public RegisterGiftCardView()
    {
        InitializeComponent();
    }

    public override void Stop()
    {
        if (_yourGiftCardsViewModel != null)
        {
            _yourGiftCardsViewModel.PropertyChanged -= OnPropertyChanged;
        }
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        if (BindingContext is YourGiftCardsViewModel context)
        {
            _yourGiftCardsViewModel = context;
            _yourGiftCardsViewModel.PropertyChanged += OnPropertyChanged;
            return;
        }
    }

    protected void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(YourGiftCardsViewModel.ShowAddGiftCardPanel))
        {
            // The null-forgiving operator relies on the handler only being attached after this
            // field is set.
            if (_yourGiftCardsViewModel!.ShowAddGiftCardPanel)
            {
                GiftCardNameEntry.Entry.Focus();
                return;
            }
            else
            {
                // Either entry may hold focus when the panel closes, so both are released.
                GiftCardNameEntry.Entry.Unfocus();
                GiftCardNumberEntry.Entry.Unfocus();
                return;
            }
        }
    }
}
