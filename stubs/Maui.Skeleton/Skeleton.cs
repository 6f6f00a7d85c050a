// Stand-in for Maui.Skeleton (not served by NuGet here): the members this app uses, written from its
// callers. While Skeleton.IsBusy is true the view is painted with Skeleton.BackgroundColor as its
// placeholder; when it turns false the view's own background comes back. The animation is held as set.
using Maui.Skeleton.Animations;

namespace Maui.Skeleton
{
    public static class Skeleton
    {
        public static readonly BindableProperty IsBusyProperty = BindableProperty.CreateAttached(
            "IsBusy", typeof(bool), typeof(Skeleton), false, propertyChanged: (b, o, n) => Apply(b));

        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.CreateAttached(
            "BackgroundColor", typeof(Color), typeof(Skeleton), Colors.LightGray, propertyChanged: (b, o, n) => Apply(b));

        public static readonly BindableProperty AnimationProperty =
            BindableProperty.CreateAttached("Animation", typeof(DefaultAnimation), typeof(Skeleton), null);

        /// <summary>The view's own background, kept while the placeholder is shown.</summary>
        static readonly BindableProperty SavedBackgroundProperty =
            BindableProperty.CreateAttached("SavedBackground", typeof(Brush), typeof(Skeleton), null);

        public static bool GetIsBusy(BindableObject view) => (bool)view.GetValue(IsBusyProperty);

        public static void SetIsBusy(BindableObject view, bool value) => view.SetValue(IsBusyProperty, value);

        public static Color GetBackgroundColor(BindableObject view) => (Color)view.GetValue(BackgroundColorProperty);

        public static void SetBackgroundColor(BindableObject view, Color value) => view.SetValue(BackgroundColorProperty, value);

        public static DefaultAnimation GetAnimation(BindableObject view) => (DefaultAnimation)view.GetValue(AnimationProperty);

        public static void SetAnimation(BindableObject view, DefaultAnimation value) => view.SetValue(AnimationProperty, value);

        static void Apply(BindableObject bindable)
        {
            if (bindable is not VisualElement view)
            {
                return;
            }
            if (GetIsBusy(view))
            {
                if (!view.IsSet(SavedBackgroundProperty))
                {
                    view.SetValue(SavedBackgroundProperty, view.IsSet(VisualElement.BackgroundProperty) ? view.Background : null);
                }
                view.Background = new SolidColorBrush(GetBackgroundColor(view));
            }
            else if (view.IsSet(SavedBackgroundProperty))
            {
                var saved = (Brush)view.GetValue(SavedBackgroundProperty);
                view.ClearValue(SavedBackgroundProperty);
                if (saved is null)
                {
                    view.ClearValue(VisualElement.BackgroundProperty);
                }
                else
                {
                    view.Background = saved;
                }
            }
        }
    }

    /// <summary>XAML: {sk:DefaultAnimation Source=Fade, Interval=600, Parameter=0.3}.</summary>
    public class DefaultAnimationExtension : IMarkupExtension<DefaultAnimation>
    {
        public AnimationTypes Source { get; set; }

        public uint Interval { get; set; }

        public double Parameter { get; set; }

        public DefaultAnimation ProvideValue(IServiceProvider serviceProvider) =>
            new() { Type = Source, Interval = Interval, Parameter = Parameter };

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}

namespace Maui.Skeleton.Animations
{
    public enum AnimationTypes
    {
        Fade,
    }

    /// <summary>How a busy view's placeholder animates: the kind, its length in ms and its strength.</summary>
    public class DefaultAnimation
    {
        public AnimationTypes Type { get; set; }

        public uint Interval { get; set; }

        public double Parameter { get; set; }
    }
}
