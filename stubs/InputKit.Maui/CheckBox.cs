// Stand-in for InputKit.Maui (not served by NuGet here): the members this app uses, written from its
// callers. CheckBox is a tappable box and caption; a tap toggles IsChecked, raises CheckChanged and runs
// CheckChangedCommand with CommandParameter.
using System.Windows.Input;

namespace InputKit.Shared.Controls
{
    public class CheckBox : ContentView
    {
        public enum CheckType
        {
            Material,
        }

        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
            nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CheckBox)b).Update());

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(CheckBox), null, propertyChanged: (b, o, n) => ((CheckBox)b).Update());

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            nameof(TextColor), typeof(Color), typeof(CheckBox), null, propertyChanged: (b, o, n) => ((CheckBox)b).Update());

        public static readonly BindableProperty BoxSizeRequestProperty = BindableProperty.Create(
            nameof(BoxSizeRequest), typeof(double), typeof(CheckBox), 20d, propertyChanged: (b, o, n) => ((CheckBox)b).Update());

        /// <summary>
        /// Type is stored but never read in this stub, so every box looks the same, while in
        /// InputKit the check type chooses how the box is drawn.
        /// </summary>
        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(CheckType), typeof(CheckBox), CheckType.Material);

        public static readonly BindableProperty CheckChangedCommandProperty =
            BindableProperty.Create(nameof(CheckChangedCommand), typeof(ICommand), typeof(CheckBox));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CheckBox));

        readonly Label _box = new() { VerticalOptions = LayoutOptions.Center };
        readonly Label _caption = new() { VerticalOptions = LayoutOptions.Center };

        public CheckBox()
        {
            Content = new HorizontalStackLayout { Spacing = 8, Children = { _box, _caption } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Toggle();
            GestureRecognizers.Add(tap);
            Update();
        }

        public event EventHandler CheckChanged;

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public double BoxSizeRequest
        {
            get => (double)GetValue(BoxSizeRequestProperty);
            set => SetValue(BoxSizeRequestProperty, value);
        }

        public CheckType Type
        {
            get => (CheckType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        public ICommand CheckChangedCommand
        {
            get => (ICommand)GetValue(CheckChangedCommandProperty);
            set => SetValue(CheckChangedCommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        void Toggle()
        {
            IsChecked = !IsChecked;
            CheckChanged?.Invoke(this, EventArgs.Empty);
            if (CheckChangedCommand?.CanExecute(CommandParameter) == true)
            {
                CheckChangedCommand.Execute(CommandParameter);
            }
        }

        void Update()
        {
            // The box is a label holding a character, and BoxSizeRequest becomes its font size
            // rather than the size of a drawn box as in InputKit.
            _box.Text = IsChecked ? "☑" : "☐";
            _box.FontSize = BoxSizeRequest;
            _caption.Text = Text;
            _caption.TextColor = TextColor;
            _caption.IsVisible = !string.IsNullOrEmpty(Text);
        }
    }
}

// The app names this namespace with `using` but takes no type from it; the marker lets the line resolve.
namespace InputKit.Shared.Validations
{
    static class Marker
    {
    }
}
