using System.Collections;
using System.Reflection;
using System.Text;

namespace Lanrovo.Host;

/// <summary>
/// The phone's screen as text: the current page's title and its visible labels, buttons, entries,
/// switches, pickers, carousels, tappable views, the tappable spans (links) of labels, map pins and
/// list items (with their headers and footers), the ones a person can act on numbered in order.
/// </summary>
public sealed class Screen
{
    private readonly Phone _phone;
    private readonly List<Element> _targets = new();

    public Screen(Phone phone) => _phone = phone;

    public IReadOnlyList<Element> Targets => _targets;

    private static readonly PropertyInfo PlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    /// <summary>
    /// Marks the window's pages as shown on the phone, as their platform handlers would; a page
    /// keeps its alerts waiting until then.
    /// </summary>
    private static void Enable(Page page, HashSet<Page> seen = null)
    {
        // Every page reached is walked, enabled or not: a page pushed inside an open modal flow
        // sits below pages enabled before it came.
        if (page == null || !(seen ??= new()).Add(page))
            return;
        if (!page.IsPlatformEnabled())
            PlatformEnabled.SetValue(page, true);
        foreach (var child in page.Navigation.ModalStack.Concat(page.Navigation.NavigationStack).Concat((page as IPageContainer<Page>) is { } c ? new[] { c.CurrentPage } : Array.Empty<Page>()).Concat((page as TabbedPage)?.Children ?? Enumerable.Empty<Page>()).Where(p => p != page).Distinct().ToList())
            Enable(child, seen);
    }

    public string Render()
    {
        Enable(_phone.Window.Page);
        _targets.Clear();
        _swipes.Clear();
        var text = new StringBuilder();
        var page = _phone.CurrentPage;
        text.AppendLine($"== {page?.Title ?? page?.GetType().Name} ({page?.GetType().Name})");
        if (_phone.Window.Page is TabbedPage tabs || (_phone.Window.Page as NavigationPage)?.RootPage is TabbedPage)
        {
            tabs = _phone.Window.Page as TabbedPage ?? (TabbedPage)((NavigationPage)_phone.Window.Page).RootPage;
            text.AppendLine("tabs: " + string.Join(" | ", tabs.Children.Select((c, i) => (c == tabs.CurrentPage ? "*" : "") + $"{i} {c.Title} ({(c.IconImageSource as FileImageSource)?.File})")));
        }
        if (_phone.App.UserAppTheme != AppTheme.Unspecified)
            text.AppendLine($"theme: {_phone.App.UserAppTheme}");
        if (_phone.Alerts.Describe() is string alert)
            text.AppendLine(alert);
        foreach (var item in page?.ToolbarItems ?? new List<ToolbarItem>())
            text.AppendLine($"{Number(item)} toolbar: {item.Text ?? item.AutomationId ?? (item.IconImageSource as FileImageSource)?.File}");
        if (page != null)
            Walk(page, text, 1);
        return text.ToString();
    }

    private void Walk(Element element, StringBuilder text, int depth)
    {
        // A web view loads its address once it is on the page, shown or hidden, as the phone's does.
        if (element is WebView { Source: UrlWebViewSource { Url.Length: > 0 } source } web && (!Loaded.TryGetValue(web, out var url) || url != source.Url))
            Navigate(web, source.Url);
        if (element is VisualElement { IsVisible: false })
            return;

        string line = Describe(element);
        if (line != null)
            text.Append(' ', depth).AppendLine(line);

        if (element is ItemsView items)
        {
            var structured = items as StructuredItemsView;
            foreach (var part in Attached(items, structured?.Header))
                Walk(part, text, depth + 1);
            foreach (var item in Items(items.ItemsSource, items.ItemTemplate, items))
                Walk(item, text, depth + 1);
            foreach (var part in Attached(items, structured?.Footer))
                Walk(part, text, depth + 1);
            return;
        }
        if (element is ListView list)
        {
            foreach (var part in Attached(list, list.Header))
                Walk(part, text, depth + 1);
            // A list view's rows are tapped as a whole.
            foreach (var item in Items(list.ItemsSource, list.ItemTemplate, list))
            {
                _targets.Add(item);
                text.Append(' ', depth + 1).AppendLine($"[{_targets.Count}] row");
                Walk(item, text, depth + 1);
            }
            foreach (var part in Attached(list, list.Footer))
                Walk(part, text, depth + 1);
            return;
        }
        if (element is Microsoft.Maui.Controls.Maps.Map map)
        {
            // A map's pins, each tapped on its info window.
            foreach (var pin in map.Pins)
                text.Append(' ', depth + 1).AppendLine($"{Number(pin)} pin: {pin.Label}, {pin.Address}");
        }
        if (element is Label { FormattedText: not null } formatted)
        {
            // The spans a finger can tap inside a label's text (its links).
            foreach (var span in formatted.FormattedText.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                text.Append(' ', depth + 1).AppendLine($"{Number(span)} link: {span.Text}");
        }
        if (element is SwipeView swipe)
        {
            foreach (var action in swipe.LeftItems.Concat(swipe.RightItems).OfType<SwipeItem>())
                text.Append(' ', depth + 1).AppendLine($"{Number(swipe, action)} swipe: {action.Text}");
        }

        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            Walk(child, text, depth + 1);
    }

    private readonly Dictionary<int, SwipeItem> _swipes = new();

    /// <summary>
    /// A list's header or footer view, made the list's child as the phone's list handler does, so
    /// it takes the list's binding context.
    /// </summary>
    private static IEnumerable<Element> Attached(Element list, object part)
    {
        if (part is not View view)
            yield break;
        if (view.Parent == null)
            list.AddLogicalChild(view);
        yield return view;
    }

    private string Number(SwipeView swipe, SwipeItem action)
    {
        _swipes[_targets.Count] = action;
        return Number(swipe);
    }

    private string Number(Element element)
    {
        _targets.Add(element);
        string id = string.IsNullOrEmpty(element.AutomationId) ? "" : $" #{element.AutomationId}";
        return $"[{_targets.Count}]{id}";
    }

    // A web view given HTML rather than an address shows that page's text.
    private static string PageText(HtmlWebViewSource source) => source?.Html == null ? "" :
        " | " + System.Text.RegularExpressions.Regex.Replace(System.Net.WebUtility.HtmlDecode(
            System.Text.RegularExpressions.Regex.Replace(source.Html, "<(script|style)[^>]*>.*?</\\1>|<[^>]+>", " ", System.Text.RegularExpressions.RegexOptions.Singleline)), "\\s+", " ").Trim();

    private string Describe(Element element) => element switch
    {
        Button button => $"{Number(button)} button: {button.Text}",
        Entry entry => $"{Number(entry)} entry ({entry.Placeholder}): {(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "****" : entry.Text)}",
        Editor editor => $"{Number(editor)} editor ({editor.Placeholder}): {editor.Text}",
        Switch toggle => $"{Number(toggle)} switch: {(toggle.IsToggled ? "on" : "off")}",
        CheckBox box => $"{Number(box)} check box: {(box.IsChecked ? "checked" : "unchecked")}",
        Picker picker => $"{Number(picker)} picker: {picker.SelectedItem} of {string.Join(", ", picker.Items)}",
        DatePicker date => $"{Number(date)} date: {date.Date?.ToString(date.Format)}",
        CarouselView carousel => $"{Number(carousel)} carousel: item {carousel.Position + 1} of {carousel.ItemsSource?.Cast<object>().Count()}",
        WebView web => $"{Number(web)} web: {(web.Source as UrlWebViewSource)?.Url ?? (web.Source as HtmlWebViewSource)?.BaseUrl}{PageText(web.Source as HtmlWebViewSource)}",
        Label label when !string.IsNullOrWhiteSpace(label.Text ?? label.FormattedText?.ToString()) =>
            (Tappable(label) ? Number(label) + " " : "") + (label.Text ?? string.Concat(label.FormattedText.Spans.Select(s => s.Text))),
        View view when Tappable(view) => $"{Number(view)} tappable {view.GetType().Name}",
        _ => null
    };

    private static bool Tappable(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

    /// <summary>
    /// Swipes numbered carousel n to its next (or previous) item as a finger does: the carousel
    /// moves one position, past either end only when it loops.
    /// </summary>
    public void Swipe(int n, bool next)
    {
        var carousel = (CarouselView)_targets[n - 1];
        var items = carousel.ItemsSource.Cast<object>().ToList();
        int position = carousel.Position + (next ? 1 : -1);
        if (carousel.Loop)
            position = (position + items.Count) % items.Count;
        if (position < 0 || position >= items.Count)
            return;
        carousel.Position = position;
        carousel.CurrentItem = items[position];
    }

    /// <summary>
    /// Holds a finger on numbered view n for a second, then lifts it: its pointer recognizers see
    /// the press and the release, as a long press on the phone.
    /// </summary>
    public async Task Hold(int n)
    {
        var view = (View)_targets[n - 1];
        var pointers = view.GestureRecognizers.OfType<PointerGestureRecognizer>().ToList();
        foreach (var pointer in pointers)
            Send(pointer, "SendPointerPressed", view);
        await Task.Delay(1000);
        foreach (var pointer in pointers)
            Send(pointer, "SendPointerReleased", view);
    }

    private static void Send(PointerGestureRecognizer pointer, string name, View view) =>
        typeof(PointerGestureRecognizer).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(pointer, new object[] { view, null, null, ButtonsMask.Primary });

    /// <summary>
    /// A list's items, each drawn from its template with the item as its binding context; picking
    /// one selects it as a tap on the row does.
    /// </summary>
    private IEnumerable<Element> Items(IEnumerable source, DataTemplate itemTemplate, View items)
    {
        if (source == null)
            yield break;

        foreach (var item in source.Cast<object>().SelectMany(i => i is IEnumerable group and not string ? group.Cast<object>() : new[] { i }))
        {
            var template = itemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : itemTemplate;
            var content = template?.CreateContent();
            var row = content as View ?? (content as ViewCell)?.View;
            if (row == null)
            {
                string text = (content as TextCell)?.Text ?? item?.ToString();
                if (content is TextCell cell)
                {
                    cell.BindingContext = item;
                    text = cell.Text;
                }
                row = new Label { Text = text };
            }
            row.BindingContext = item;
            row.Parent = items;
            var pick = new ContentView { Content = row, BindingContext = item, AutomationId = "item" };
            pick.Parent = items;
            yield return pick;
        }
    }

    /// <summary>
    /// Acts on numbered target n: a button is clicked, a switch or box toggled, a list row picked,
    /// a map pin's info window or a label's link tapped, any other view tapped.
    /// </summary>
    public void Tap(int n)
    {
        var target = _targets[n - 1];
        switch (target)
        {
            case ToolbarItem item:
                ((IMenuItemController)item).Activate();
                break;
            case Button button:
                ((IButton)button).Clicked();
                break;
            case Switch toggle:
                toggle.IsToggled = !toggle.IsToggled;
                break;
            case CheckBox box:
                box.IsChecked = !box.IsChecked;
                break;
            case ContentView { AutomationId: "item", Parent: SelectableItemsView list } row:
                list.SelectedItem = row.BindingContext;
                break;
            case ContentView { AutomationId: "item", Parent: ListView list } row:
                list.SelectedItem = row.BindingContext;
                list.NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().IndexOf(row.BindingContext), null);
                break;
            case Microsoft.Maui.Controls.Maps.Pin pin:
                pin.SendInfoWindowClick();
                break;
            case Span span:
                // The phone sends a span's taps from the label that draws it.
                foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    SendTapped(tap, (View)span.Parent.Parent);
                break;
            case SwipeView when _swipes.TryGetValue(n - 1, out var action):
                ((Microsoft.Maui.Controls.ISwipeItem)action).OnInvoked();
                break;
            case View view:
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    SendTapped(tap, view);
                break;
        }
    }

    private static void SendTapped(TapGestureRecognizer tap, View view) =>
        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(tap, new object[] { view, null });

    /// <summary>
    /// Takes numbered web view n to a URL, as a link or a form inside it would: the app sees the
    /// navigation start (and may cancel it) and finish. The page itself is not drawn here.
    /// </summary>
    public void Browse(int n, string url) => Navigate((WebView)_targets[n - 1], url);

    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<WebView, string> Loaded = new();

    private static void Navigate(WebView web, string url)
    {
        Loaded.AddOrUpdate(web, url);
        var starting = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
        ((IWebViewController)web).SendNavigating(starting);
        if (starting.Cancel)
            return;
        if ((web.Source as UrlWebViewSource)?.Url != url)
            web.Source = url;
        ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, WebNavigationResult.Success));
    }

    /// <summary>
    /// Types into numbered entry n and completes it, as the keyboard's return key does; a date
    /// picker takes the date typed (as 1990-05-17 or 05/17/1990).
    /// </summary>
    public void Type(int n, string text)
    {
        switch (_targets[n - 1])
        {
            case Entry entry:
                entry.Text = text;
                ((IEntry)entry).Completed();
                break;
            case Editor editor:
                editor.Text = text;
                break;
            case Picker picker:
                picker.SelectedItem = picker.Items.FirstOrDefault(i => i.Equals(text, StringComparison.OrdinalIgnoreCase));
                break;
            case DatePicker date:
                date.Date = DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                break;
        }
    }
}

internal static class PageState
{
    private static readonly PropertyInfo PlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    public static bool IsPlatformEnabled(this Page page) => (bool)PlatformEnabled.GetValue(page);
}
