// Stand-in for the CommunityToolkit.Maui behaviors (not served by NuGet here): the commands run when
// their event fires; the icon tint and the status bar are a renderer's and device's work, so those
// two only hold their settings.
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Behaviors
{
    /// <summary>A behavior whose bindings see the binding context of the view it is attached to.</summary>
    public abstract class BaseBehavior<TView> : Behavior<TView> where TView : VisualElement
    {
        protected override void OnAttachedTo(TView bindable)
        {
            base.OnAttachedTo(bindable);
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
        }

        protected override void OnDetachingFrom(TView bindable)
        {
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = ((BindableObject)sender).BindingContext;

        protected static void Run(ICommand command, object parameter)
        {
            if (command?.CanExecute(parameter) == true)
                command.Execute(parameter);
        }
    }

    /// <summary>Runs Command when the view raises the event named EventName.</summary>
    public class EventToCommandBehavior : BaseBehavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));
        public static readonly BindableProperty EventArgsConverterProperty = BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        EventInfo _event;
        Delegate _handler;

        public string EventName { get => (string)GetValue(EventNameProperty); set => SetValue(EventNameProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public IValueConverter EventArgsConverter { get => (IValueConverter)GetValue(EventArgsConverterProperty); set => SetValue(EventArgsConverterProperty, value); }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            // The event is looked up and hooked only here at attach, so a later change to
            // EventName has no effect in this stub; the toolkit's EventToCommandBehavior moves its
            // handler to the new event when EventName changes.
            _event = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{bindable.GetType().Name} has no event '{EventName}'.");
            var onEvent = typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, onEvent);
            _event.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            _event?.RemoveEventHandler(bindable, _handler);
            base.OnDetachingFrom(bindable);
        }

        void OnEvent(object sender, EventArgs e)
        {
            var parameter = CommandParameter
                ?? EventArgsConverter?.Convert(e, typeof(object), null, CultureInfo.CurrentUICulture);
            Run(Command, parameter);
        }
    }

    /// <summary>
    /// Runs Command on a tap; a press held for LongPressDuration milliseconds runs LongPressCommand and
    /// raises LongPressCompleted when it is released.
    /// </summary>
    public class TouchBehavior : BaseBehavior<View>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TouchBehavior));
        public static readonly BindableProperty LongPressCommandProperty = BindableProperty.Create(nameof(LongPressCommand), typeof(ICommand), typeof(TouchBehavior));
        public static readonly BindableProperty LongPressDurationProperty = BindableProperty.Create(nameof(LongPressDuration), typeof(int), typeof(TouchBehavior), 500);

        readonly TapGestureRecognizer _tap = new();
        readonly PointerGestureRecognizer _pointer = new();
        DateTime _pressedAt;

        public TouchBehavior()
        {
            // Both commands are run with a null parameter here; the toolkit's TouchBehavior also
            // has CommandParameter and LongPressCommandParameter properties, which it passes to
            // them.
            _tap.Tapped += (s, e) => Run(Command, null);
            _pointer.PointerPressed += (s, e) => _pressedAt = DateTime.UtcNow;
            _pointer.PointerReleased += (s, e) => OnReleased();
        }

        public event EventHandler<LongPressCompletedEventArgs> LongPressCompleted;

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public ICommand LongPressCommand { get => (ICommand)GetValue(LongPressCommandProperty); set => SetValue(LongPressCommandProperty, value); }
        public int LongPressDuration { get => (int)GetValue(LongPressDurationProperty); set => SetValue(LongPressDurationProperty, value); }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.GestureRecognizers.Add(_tap);
            bindable.GestureRecognizers.Add(_pointer);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.GestureRecognizers.Remove(_tap);
            bindable.GestureRecognizers.Remove(_pointer);
            base.OnDetachingFrom(bindable);
        }

        void OnReleased()
        {
            if ((DateTime.UtcNow - _pressedAt).TotalMilliseconds < LongPressDuration)
                return;
            Run(LongPressCommand, null);
            LongPressCompleted?.Invoke(this, new LongPressCompletedEventArgs());
        }
    }

    /// <summary>Tints an image's icon on a device; here it holds the colour.</summary>
    public class IconTintColorBehavior : Behavior<View>
    {
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(IconTintColorBehavior));

        public Color TintColor { get => (Color)GetValue(TintColorProperty); set => SetValue(TintColorProperty, value); }
    }

    /// <summary>Colours the device's status bar; here it holds the colour and style.</summary>
    public class StatusBarBehavior : Behavior<Page>
    {
        public static readonly BindableProperty StatusBarColorProperty = BindableProperty.Create(nameof(StatusBarColor), typeof(Color), typeof(StatusBarBehavior));
        public static readonly BindableProperty StatusBarStyleProperty = BindableProperty.Create(nameof(StatusBarStyle), typeof(StatusBarStyle), typeof(StatusBarBehavior), StatusBarStyle.Default);

        public Color StatusBarColor { get => (Color)GetValue(StatusBarColorProperty); set => SetValue(StatusBarColorProperty, value); }
        public StatusBarStyle StatusBarStyle { get => (StatusBarStyle)GetValue(StatusBarStyleProperty); set => SetValue(StatusBarStyleProperty, value); }
    }
}
