/*
 * Defines a menu row whose toggled state, label and command are bindable, so the row's own XAML
 * and a parent page can bind to them; each CLR property only reads or writes its registered
 * BindableProperty.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuSwitchItemRow
    {
        public static BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(MenuSwitchItemRow), null);

        public static BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuSwitchItemRow), null);

        public static BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuSwitchItemRow), null);

        public MenuSwitchItemRow()
        {
            InitializeComponent();
        }

        public bool IsToggled
        {
            get => (bool)GetValue(IsToggledProperty);
            set => SetValue(IsToggledProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Exposes the switch element named SwitchInternal in the XAML, so callers can reach the
        /// control itself and not only its bound toggle state.
        /// </summary>
        public Switch Switch => SwitchInternal;
    }
}
