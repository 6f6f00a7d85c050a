// Stand-in for Sharpnado.Tabs.Maui (not served by NuGet here): the members this app uses, written from
// its callers. TabHostView lays out its tabs in a row (a scrolling row for Scrollable tabs), a tapped tab
// becomes SelectedIndex and only the selected tab has IsSelected; ViewSwitcher shows only the child at
// its SelectedIndex.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.Tabs")]

namespace Sharpnado.Tabs
{
    public enum TabType
    {
        Fixed,
        Scrollable,
    }

    public abstract class TabItem : ContentView
    {
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(TabItem), false);

        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(TabItem));

        public static readonly BindableProperty LabelSizeProperty =
            BindableProperty.Create(nameof(LabelSize), typeof(double), typeof(TabItem), 14d);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(TabItem));

        public static readonly BindableProperty SelectedTabColorProperty =
            BindableProperty.Create(nameof(SelectedTabColor), typeof(Color), typeof(TabItem));

        public static readonly BindableProperty SelectedLabelColorProperty =
            BindableProperty.Create(nameof(SelectedLabelColor), typeof(Color), typeof(TabItem));

        public static readonly BindableProperty UnselectedLabelColorProperty =
            BindableProperty.Create(nameof(UnselectedLabelColor), typeof(Color), typeof(TabItem));

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public double LabelSize
        {
            get => (double)GetValue(LabelSizeProperty);
            set => SetValue(LabelSizeProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public Color SelectedTabColor
        {
            get => (Color)GetValue(SelectedTabColorProperty);
            set => SetValue(SelectedTabColorProperty, value);
        }

        public Color SelectedLabelColor
        {
            get => (Color)GetValue(SelectedLabelColorProperty);
            set => SetValue(SelectedLabelColorProperty, value);
        }

        public Color UnselectedLabelColor
        {
            get => (Color)GetValue(UnselectedLabelColorProperty);
            set => SetValue(UnselectedLabelColorProperty, value);
        }
    }

    /// <summary>A tab showing its label in the selected or unselected label colour.</summary>
    public class SegmentedTabItem : TabItem
    {
        readonly Label _label = new() { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public SegmentedTabItem()
        {
            Content = _label;
        }

        /// <summary>
        /// SelectedTabColor is never read here, so a selected segment gets no background fill in
        /// this stub. Sharpnado fills the selected segment with that colour.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            _label.Text = Label;
            _label.FontSize = LabelSize;
            _label.FontFamily = FontFamily;
            _label.TextColor = IsSelected ? SelectedLabelColor : UnselectedLabelColor;
        }
    }

    /// <summary>
    /// UnderlineAllTab and UnderlineHeight are only stored, and this tab sets no content, so this
    /// stub draws neither a label nor an underline. Sharpnado draws the label and an underline for
    /// the selected tab.
    /// </summary>
    public class UnderlinedTabItem : TabItem
    {
        public static readonly BindableProperty UnderlineAllTabProperty =
            BindableProperty.Create(nameof(UnderlineAllTab), typeof(bool), typeof(UnderlinedTabItem), false);

        public static readonly BindableProperty UnderlineHeightProperty =
            BindableProperty.Create(nameof(UnderlineHeight), typeof(double), typeof(UnderlinedTabItem), 3d);

        public bool UnderlineAllTab
        {
            get => (bool)GetValue(UnderlineAllTabProperty);
            set => SetValue(UnderlineAllTabProperty, value);
        }

        public double UnderlineHeight
        {
            get => (double)GetValue(UnderlineHeightProperty);
            set => SetValue(UnderlineHeightProperty, value);
        }
    }

    /// <summary>An underlined tab whose parts are drawn by a derived class's XAML.</summary>
    public abstract class UnderlinedTabItemBase : UnderlinedTabItem
    {
        protected abstract Label InnerLabelImpl { get; }

        protected abstract Grid GridImpl { get; }

        protected abstract BoxView UnderlineImpl { get; }

        protected abstract View ContentImpl { get; }

        /// <summary>A change to the caption can change the tab's size.</summary>
        protected void ContentImplPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName is nameof(Microsoft.Maui.Controls.Label.Text) or nameof(Microsoft.Maui.Controls.Label.FontSize))
            {
                InvalidateMeasure();
            }
        }
    }

    [ContentProperty(nameof(Tabs))]
    public class TabHostView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(TabHostView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((TabHostView)b).UpdateSelection());

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(TabHostView),
            propertyChanged: (b, o, n) => ((TabHostView)b).OnItemsSourceChanged(o as IEnumerable, n as IEnumerable));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(TabHostView),
            propertyChanged: (b, o, n) => ((TabHostView)b).CreateTabsFromItems());

        readonly Grid _row = new() { ColumnSpacing = 0 };

        public TabHostView()
        {
            Tabs.CollectionChanged += (s, e) => Arrange();
        }

        public ObservableCollection<TabItem> Tabs { get; } = new();

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public TabType TabType { get; set; }

        /// <summary>
        /// IsSegmented and SegmentedHasSeparator are only stored in this stub and change nothing in
        /// the layout. Sharpnado uses them to draw the tabs as a segmented control, with separators
        /// between the segments.
        /// </summary>
        public bool IsSegmented { get; set; }

        public bool SegmentedHasSeparator { get; set; }

        void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
            {
                oldObservable.CollectionChanged -= OnItemsChanged;
            }
            if (newItems is INotifyCollectionChanged newObservable)
            {
                newObservable.CollectionChanged += OnItemsChanged;
            }
            CreateTabsFromItems();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => CreateTabsFromItems();

        void CreateTabsFromItems()
        {
            if (ItemsSource is null || ItemTemplate is null)
            {
                return;
            }
            Tabs.Clear();
            foreach (var item in ItemsSource)
            {
                var tab = (TabItem)ItemTemplate.CreateContent();
                tab.BindingContext = item;
                Tabs.Add(tab);
            }
        }

        void Arrange()
        {
            _row.Clear();
            _row.ColumnDefinitions.Clear();
            for (var i = 0; i < Tabs.Count; i++)
            {
                var tab = Tabs[i];
                if (tab.GestureRecognizers.Count == 0)
                {
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (s, e) => SelectedIndex = Tabs.IndexOf((TabItem)s);
                    tab.GestureRecognizers.Add(tap);
                }
                _row.ColumnDefinitions.Add(new ColumnDefinition(TabType == TabType.Scrollable ? GridLength.Auto : GridLength.Star));
                _row.Add(tab, i);
            }
            Content ??= TabType == TabType.Scrollable ? new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = _row } : _row;
            UpdateSelection();
        }

        void UpdateSelection()
        {
            for (var i = 0; i < Tabs.Count; i++)
            {
                Tabs[i].IsSelected = i == SelectedIndex;
            }
        }
    }

    /// <summary>Shows only the child at SelectedIndex.</summary>
    public class ViewSwitcher : Grid
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(ViewSwitcher), 0,
            propertyChanged: (b, o, n) => ((ViewSwitcher)b).UpdateVisibility());

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// Animate is ignored in this stub, which switches children at once through IsVisible.
        /// Sharpnado animates the change of view when it is true.
        /// </summary>
        public bool Animate { get; set; }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            UpdateVisibility();
        }

        void UpdateVisibility()
        {
            for (var i = 0; i < Children.Count; i++)
            {
                ((VisualElement)Children[i]).IsVisible = i == SelectedIndex;
            }
        }
    }
}
