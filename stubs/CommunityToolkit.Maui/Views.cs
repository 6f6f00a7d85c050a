// Stand-in for the CommunityToolkit.Maui views (not served by NuGet here): the Expander works
// (a tap on its header shows or hides its content); MediaElement is a renderer, a plain stand-in.
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Core.Primitives;

namespace CommunityToolkit.Maui.Views
{
    /// <summary>A header that, when tapped, shows or hides the content below it.</summary>
    [ContentProperty(nameof(Content))]
    public class Expander : VerticalStackLayout
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander),
            propertyChanged: (b, o, n) => ((Expander)b).OnHeaderChanged((View)o, (View)n));

        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander),
            propertyChanged: (b, o, n) => ((Expander)b)._body.Content = (View)n);

        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Expander)b).OnIsExpandedChanged((bool)n));

        readonly ContentView _head = new();
        readonly ContentView _body = new() { IsVisible = false };
        readonly TapGestureRecognizer _tap = new();

        public Expander()
        {
            _tap.Tapped += (s, e) => IsExpanded = !IsExpanded;
            Children.Add(_head);
            Children.Add(_body);
        }

        public event EventHandler<ExpandedChangedEventArgs> ExpandedChanged;

        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }

        void OnHeaderChanged(View oldHeader, View newHeader)
        {
            oldHeader?.GestureRecognizers.Remove(_tap);
            newHeader?.GestureRecognizers.Add(_tap);
            _head.Content = newHeader;
        }

        void OnIsExpandedChanged(bool isExpanded)
        {
            _body.IsVisible = isExpanded;
            ExpandedChanged?.Invoke(this, new ExpandedChangedEventArgs(isExpanded));
        }
    }

    /// <summary>Plays video on a device; here it holds its settings, and opens any source it is given.</summary>
    public class MediaElement : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(object), typeof(MediaElement),
            propertyChanged: (b, o, n) => ((MediaElement)b).OnSourceChanged(n));

        public object Source { get => GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public Aspect Aspect { get; set; }

        public bool ShouldShowPlaybackControls { get; set; }

        public MediaElementState CurrentState { get; private set; }

        public event EventHandler MediaOpened;

        /// <summary>
        /// Play and Stop only set CurrentState here and nothing is played or stopped, unlike the
        /// toolkit's MediaElement, which drives the platform's player.
        /// </summary>
        public void Play() => CurrentState = MediaElementState.Playing;

        public void Stop() => CurrentState = MediaElementState.Stopped;

        /// <summary>
        /// MediaOpened is raised at once for any non-null source without loading anything, whereas
        /// the toolkit raises it only once the media has actually been opened.
        /// </summary>
        void OnSourceChanged(object source)
        {
            CurrentState = MediaElementState.None;
            if (source is not null)
                MediaOpened?.Invoke(this, EventArgs.Empty);
        }
    }
}
