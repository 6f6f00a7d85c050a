/*
 * Builds a vertical stack of a caption label, an Entry, a directions line and an error line, and
 * binds each inner control back to this view's own bindable properties, so callers set everything
 * on the view alone. When the BindingContext is a ValidatableObject of string, Text,
 * ErrorMessageText and IsValid are bound to it. Changes to either Text or Mask run ApplyMask,
 * which rewrites Text into the mask's shape; that rewrite re-enters ApplyMask, which then finds
 * nothing left to change.
 */
using Lanrovo.Mobile.Validation;

namespace Lanrovo.Mobile.CustomElements;

/// <summary>
/// Labelled text field with directions and an error line. Given a ValidatableObject of string as
/// BindingContext, Text follows its Value and the error line its ErrorMessage and IsValid.
/// </summary>
public class TalvabexEntryView : ContentView
{
    /// <summary>
    /// Two-way by default, so an outside binding receives what is typed; every change, including
    /// ApplyMask's own rewrite, runs ApplyMask again.
    /// </summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TalvabexEntryView),
        null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((TalvabexEntryView)b).ApplyMask());
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(TalvabexEntryView));
    public static readonly BindableProperty DirectionsTextProperty = BindableProperty.Create(nameof(DirectionsText), typeof(string), typeof(TalvabexEntryView),
        propertyChanged: (b, o, n) => ((TalvabexEntryView)b)._directions.IsVisible = !string.IsNullOrEmpty(n as string));
    public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(nameof(PlaceholderText), typeof(string), typeof(TalvabexEntryView));
    public static readonly BindableProperty ErrorMessageTextProperty = BindableProperty.Create(nameof(ErrorMessageText), typeof(string), typeof(TalvabexEntryView));
    /// <summary>
    /// The error line shows only while IsValid is false. The default of true matches the label
    /// starting hidden, since propertyChanged does not run for a default value.
    /// </summary>
    public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(TalvabexEntryView), true,
        propertyChanged: (b, o, n) => ((TalvabexEntryView)b)._error.IsVisible = !(bool)n);
    public static readonly BindableProperty IsProtectedProperty = BindableProperty.Create(nameof(IsProtected), typeof(bool), typeof(TalvabexEntryView), false);
    public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(TalvabexEntryView), Keyboard.Default);
    public static readonly BindableProperty ReturnTypeProperty = BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(TalvabexEntryView), ReturnType.Default);
    /// <summary>
    /// int.MaxValue leaves the inner Entry with no practical length limit.
    /// </summary>
    public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(TalvabexEntryView), int.MaxValue);
    /// <summary>
    /// Each X takes the next letter or digit typed; other characters are shown as they are, so
    /// "(XXX) XXX-XXXX" turns 5551234567 into (555) 123-4567.
    /// </summary>
    public static readonly BindableProperty MaskProperty = BindableProperty.Create(nameof(Mask), typeof(string), typeof(TalvabexEntryView),
        propertyChanged: (b, o, n) => ((TalvabexEntryView)b).ApplyMask());

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
    public string DirectionsText { get => (string)GetValue(DirectionsTextProperty); set => SetValue(DirectionsTextProperty, value); }
    public string PlaceholderText { get => (string)GetValue(PlaceholderTextProperty); set => SetValue(PlaceholderTextProperty, value); }
    public string ErrorMessageText { get => (string)GetValue(ErrorMessageTextProperty); set => SetValue(ErrorMessageTextProperty, value); }
    public bool IsValid { get => (bool)GetValue(IsValidProperty); set => SetValue(IsValidProperty, value); }
    public bool IsProtected { get => (bool)GetValue(IsProtectedProperty); set => SetValue(IsProtectedProperty, value); }
    public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
    public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }
    public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
    public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }

    /// <summary>
    /// The inner field, created once in the constructor and never replaced.
    /// </summary>
    public Entry Entry { get; }

    private readonly Label _directions = new Label { FontSize = 12, IsVisible = false };
    private readonly Label _error = new Label { FontSize = 12, TextColor = Colors.Red, IsVisible = false };

    public TalvabexEntryView()
    {
        var label = new Label();
        label.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));

        Entry = new Entry();
        // Typing sets Text, which runs ApplyMask; the masked result then flows back into the field
        // through this same binding.
        Entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
        Entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(PlaceholderText), source: this));
        Entry.SetBinding(Entry.IsPasswordProperty, new Binding(nameof(IsProtected), source: this));
        Entry.SetBinding(InputView.KeyboardProperty, new Binding(nameof(Keyboard), source: this));
        Entry.SetBinding(Entry.ReturnTypeProperty, new Binding(nameof(ReturnType), source: this));
        Entry.SetBinding(InputView.MaxLengthProperty, new Binding(nameof(MaxLength), source: this));

        _directions.SetBinding(Label.TextProperty, new Binding(nameof(DirectionsText), source: this));
        _error.SetBinding(Label.TextProperty, new Binding(nameof(ErrorMessageText), source: this));

        Content = new VerticalStackLayout { Spacing = 4, Children = { label, Entry, _directions, _error } };
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // Any other context keeps whatever bindings the caller set. These bindings have no source,
        // so they read from the BindingContext.
        if (BindingContext is ValidatableObject<string>)
        {
            // Two-way, so masked edits are written back into the object's Value.
            SetBinding(TextProperty, new Binding(nameof(ValidatableObject<string>.Value), BindingMode.TwoWay));
            this.SetBinding(ErrorMessageTextProperty, nameof(ValidatableObject<string>.ErrorMessage));
            this.SetBinding(IsValidProperty, nameof(ValidatableObject<string>.IsValid));
        }
    }

    private void ApplyMask()
    {
        // Without a mask, or with no text, Text is left exactly as it is.
        if (string.IsNullOrEmpty(Mask) || string.IsNullOrEmpty(Text))
        {
            return;
        }

        // Only letters and digits fill slots, so re-masking text that is already masked gives the
        // same result: "(555) 123-4567" yields the digits 5551234567 again.
        var input = Text.Where(char.IsLetterOrDigit).GetEnumerator();
        var masked = new System.Text.StringBuilder();
        var more = input.MoveNext();
        foreach (var slot in Mask)
        {
            // Stops when input runs out, so no trailing literals are added: "55512" with "(XXX)
            // XXX-XXXX" gives "(555) 12". Input longer than the mask is cut off, so 11 digits keep
            // only the first 10.
            if (!more)
            {
                break;
            }
            if (slot == 'X')
            {
                masked.Append(input.Current);
                more = input.MoveNext();
            }
            else
            {
                masked.Append(slot);
            }
        }

        // Writes only when the result differs. The write re-enters ApplyMask, which produces the
        // same string and stops here.
        if (masked.ToString() != Text)
        {
            Text = masked.ToString();
        }
    }
}
