/*
 * A FlexLayout that creates one child view for each item of a bound ItemsSource, using
 * ItemTemplate. Setting ItemsSource runs ItemsChanged, which detaches from the old observable
 * collection, attaches to the new one and rebuilds every child. Later CollectionChanged
 * notifications rebuild all children from the sender's full contents.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.CustomElements;

public class RepeaterView : FlexLayout
{
  #region Events, properties, fields
  public RepeaterView() : base()
  {
  }


  /// <summary>
  /// Has no changed callback, so a new template takes effect only at the next rebuild.
  /// </summary>
  public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null, BindingMode.OneWay, null);

  public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null, BindingMode.OneWay, null, ItemsChanged);

  public IEnumerable ItemsSource
  {
    get { return (IEnumerable)GetValue(ItemsSourceProperty); }
    set { SetValue(ItemsSourceProperty, value); }
  }

  public DataTemplate ItemTemplate
  {
    get { return (DataTemplate)GetValue(ItemTemplateProperty); }
    set { SetValue(ItemTemplateProperty, value); }
  }
  #endregion

  /// <summary>
  /// Returns null if ItemTemplate is unset. A ViewCell result is unwrapped to its View, and the
  /// item is set as BindingContext.
  /// </summary>
  protected virtual View ViewFor(object item)
  {
    View newView = null;
    if (ItemTemplate != null)
    {
      if (ItemTemplate is DataTemplateSelector selector)
      {
        var template = selector.SelectTemplate(item, null);
        var content = template.CreateContent();
        newView = content is View ? content as View : ((ViewCell)content).View;
        // newView is used without a null check, so a ViewCell with a null View throws here. On the
        // ItemsChanged path that exception is logged.
        newView.BindingContext = item;
      }
      else
      {
        var content = ItemTemplate.CreateContent();
        newView = content is View ? content as View : ((ViewCell)content).View;
        newView.BindingContext = item;
      }
    }
    return newView;
  }

  private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
  {
    try
    {
      if (bindable is not RepeaterView repeaterView)
      {
        return;
      }

      repeaterView.Children.Clear();

      if (oldValue is INotifyCollectionChanged oldValueAsCollection)
      {
        // Unsubscribing keeps a replaced collection from driving this view afterwards.
        oldValueAsCollection.CollectionChanged -= repeaterView.HandleTileCollectionChanged;
      }

      if (newValue is INotifyCollectionChanged newValueAsCollection)
      {
        newValueAsCollection.CollectionChanged += repeaterView.HandleTileCollectionChanged;
      }

      repeaterView.HandleItemsUpdates(newValue);
    }
    catch(Exception ex)
    {
      // Logged failures can leave the layout partially filled, because children were cleared
      // first.
      MobileApp.Instance.LogException(ex);
    }
  }

  /// <summary>
  /// A null source returns after clearing, leaving no children.
  /// </summary>
  private void HandleItemsUpdates(object Items)
  {
    Children.Clear();
    var ValueAsEnumerable = (IEnumerable)Items;
    if (ValueAsEnumerable == null)
    {
      return;
    }

    var enumerator = ValueAsEnumerable.GetEnumerator();
    while (enumerator.MoveNext())
    {
      var Child = enumerator.Current;
      Children.Add(ViewFor(Child));
    }
  }

  private void HandleTileCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
  {
    // Rebuilds from the sender; the event arguments are not used.
    HandleItemsUpdates(sender);
  }
}
