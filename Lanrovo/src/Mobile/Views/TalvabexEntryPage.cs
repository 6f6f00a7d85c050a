/*
 * Keeps the focused TalvabexEntryView on a form page in sight when the on-screen keyboard appears.
 * SetupEntryScrolling stores the ScrollView and margin, walks its layout tree to collect entry
 * views, and registers for KeyboardToggledMessage. On each message that shows the keyboard, the
 * page finds the focused entry and measures its offset inside the ScrollView with ContainerY. It
 * then classifies the entry as fully visible or hidden above or below, and scrolls just far enough
 * to expose it plus the margin. Stop clears the collected entries and unregisters from the
 * messenger.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Messaging;
using Lanrovo.Mobile.CustomElements;
using Lanrovo.Mobile.Messages;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Layout = Microsoft.Maui.Controls.Compatibility.Layout;

namespace Lanrovo.Mobile.Views;

/// <summary>
/// Form page base that scrolls a focused TalvabexEntryView clear of the on-screen keyboard; call
/// SetupEntryScrolling once the page's ScrollView holds its entries.
/// </summary>
public class TalvabexEntryPage<TViewModel> : TalvabexContentPage<TViewModel>
    where TViewModel : class, ITalvabexViewModel
{
    private ScrollView? _scrollView;
    /// <summary>
    /// Gap kept between an entry and the visible edge, both when scrolling and when deciding that
    /// an entry is fully visible.
    /// </summary>
    private double _scrollMargin;
    private const double ScrollMarginDefault = 10;
    protected enum ViewVisibilityState { FullyVisible, TopHidden, BottomHidden }
    private  List<TalvabexEntryView> _childEntryViews = new();

    public override void Stop()
    {
        base.Stop();
        // Unregisters after the base stop, so keyboard messages no longer reach this page.
        CleanupEntryScrolling();
    }

    protected void SetupEntryScrolling(ScrollView scrollView, double scrollMargin = ScrollMarginDefault)
    {
        _scrollView = scrollView;
        _scrollMargin = scrollMargin;
        LoadChildEntryViews(_scrollView);
        WeakReferenceMessenger.Default.Register<KeyboardToggledMessage>(this, HandleKeyboardNotification);
    }
    
    private void LoadChildEntryViews(Layout layout)
    {
        
        // An entry view is collected without searching inside it, nested layouts are searched
        // recursively, and other views are skipped.
        foreach (var child in layout.Children)
        {
            if (child is TalvabexEntryView entryView)
            {
                _childEntryViews.Add(entryView);
            }
            
            else if (child is Layout subLayout)
            {
                LoadChildEntryViews(subLayout);
            }
        }
    }

    private void CleanupEntryScrolling()
    {
        _childEntryViews.Clear();
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }

    private void HandleKeyboardNotification(object arg1, KeyboardToggledMessage msg)
    {
        // Messages that hide the keyboard cause no scroll.
        if (msg.IsDisplayed)
        {
            // On Android the adjustment is 0, so only other platforms shrink the visible area by
            // the keyboard height.
            var keyboardAdjustment = DeviceInfo.Platform == DevicePlatform.Android ? 0 : msg.KeyboardHeight;
            
            ScrollFocusedEntryIntoView(keyboardAdjustment);
        }
    }

    private void ScrollFocusedEntryIntoView(double keyboardHeight)
    {
        foreach (var entryView in _childEntryViews)
        {
            
            if (entryView.Entry.IsFocused)
            {
                var entryY = entryView.ContainerY(_scrollView);
                
                var visibilityState = GetViewVisibilityState(entryView, _scrollView, keyboardHeight);
                
                switch (visibilityState)
                {
                    case ViewVisibilityState.TopHidden:
                        // With entryY 40 and margin 10, this scrolls to 30, leaving the entry one
                        // margin below the top edge.
                        _scrollView.ScrollToAsync(_scrollView.X, entryY - _scrollMargin, true);
                        break;
                    case ViewVisibilityState.BottomHidden:
                        // With entryY 500, height 40, margin 10, window 600 and keyboard 300, this
                        // scrolls to 250. The visible bottom is then 250 + 600 - 300 = 550, one
                        // margin below the entry's bottom at 540.
                        _scrollView.ScrollToAsync(_scrollView.X,
                            entryY + entryView.Height + _scrollMargin - _scrollView.Height + keyboardHeight,
                            true);
                        break;
                }
            }
        }
    }
    
    /// <summary>
    /// Compares the view's own Y, which is relative to its direct parent, and uses no margin.
    /// </summary>
    protected bool ViewIsVisible(View view, ScrollView scrollView, double keyboardAdjustment)
    {
        if (view.Y >= scrollView.ScrollY &&
            view.Y + view.Height <= scrollView.ScrollY + scrollView.Height - keyboardAdjustment)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The top edge is tested first, so a view that overflows both edges counts as TopHidden. For
    /// example, with ScrollY 100, viewY 105 and margin 10, 95 &lt; 100 gives TopHidden.
    /// </summary>
    protected ViewVisibilityState GetViewVisibilityState(View view, ScrollView scrollView, double keyboardAdjustment)
    {
        // The offset is measured against the stored _scrollView, not the scrollView argument.
        var viewY = view.ContainerY(_scrollView);
        
        if (viewY - _scrollMargin >= scrollView.ScrollY &&
            viewY + view.Height + _scrollMargin <= scrollView.ScrollY + scrollView.Height - keyboardAdjustment)
        {
            return ViewVisibilityState.FullyVisible;
        }

        if (viewY - _scrollMargin < scrollView.ScrollY)
        {
            return ViewVisibilityState.TopHidden;
        }

        return ViewVisibilityState.BottomHidden;
    }
}

internal static class ViewExtensions
{
    /// <summary>
    /// Adds the Y of the view and of each VisualElement ancestor, excluding the container itself.
    /// For example, Y 20 inside a stack at Y 100 in the container gives 120. If the container is
    /// not an ancestor, the sum runs up to the root.
    /// </summary>
    public static double ContainerY(this View view, Layout container)
    { 
        var y = view.Y; var element = view.Parent as VisualElement;
        while (element != null && element != container)
        {
            y += element.Y; element = element.Parent as VisualElement;
        }
        return y;
    }
}
