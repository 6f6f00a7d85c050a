/*
 * A StackLayout that creates one child view for each item of a bound ItemsSource, using
 * ItemTemplate. Assigning ItemsSource runs ItemsChanged, which moves the CollectionChanged
 * subscription from the old collection to the new one and then rebuilds every child. Any later
 * change notification from an observable source rebuilds the whole list again rather than applying
 * the single change. ViewFor turns each item into a view and resolves a DataTemplateSelector per
 * item.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.CustomElements;

public class RepeaterStackView : StackLayout
{
  #region Events, properties, fields
  public RepeaterStackView()
  {
  }

  /// <summary>
  /// No changed callback is registered, so replacing the template alone leaves the existing
  /// children as they are.
  /// </summary>
  public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterStackView), null, BindingMode.OneWay, null, null);

  public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterStackView), null, BindingMode.OneWay, null, ItemsChanged);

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
  /// Returns null when ItemTemplate is unset. Template content may be a View, or a ViewCell whose
  /// View is used. The item becomes the view's BindingContext.
  /// </summary>
  protected virtual View ViewFor(object item)
  {
    View newView = null;

    if (ItemTemplate != null)
    {
      if (ItemTemplate is DataTemplateSelector selector)
      {
        // The selector receives null as the container, so it can choose only by the item.
        var template = selector.SelectTemplate(item, null);
        var content = template.CreateContent();

        // Content that is neither a View nor a ViewCell makes this cast throw
        // InvalidCastException.
        newView = content is View ? content as View : ((ViewCell)content).View;
        if (newView is not null)
        {
          newView.BindingContext = item;
        }
      }
      else
      {
        var content = ItemTemplate.CreateContent();

        newView = content is View ? content as View : ((ViewCell)content).View;
        if (newView is not null)
        {
          newView.BindingContext = item;
        }
      }
    }

    return newView;
  }

  private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
  {
    try
    {
      if (bindable is not RepeaterStackView rsl)
      {
        return;
      }

      rsl.Children.Clear();

      var oldValueAsCollection = oldValue as INotifyCollectionChanged;
      if (oldValueAsCollection != null)
      {
        // Detaching from the old collection stops its later changes from rebuilding this layout
        // after it has been replaced.
        oldValueAsCollection.CollectionChanged -= rsl.HandleTileCollectionChanged;
      }

      var newValueAsCollection = newValue as INotifyCollectionChanged;
      if (newValueAsCollection != null)
      {
        newValueAsCollection.CollectionChanged += rsl.HandleTileCollectionChanged;
      }

      // Rebuilds from newValue; a null source leaves the layout empty.
      rsl.HandleItemsUpdates(newValue);
    }
    catch(Exception ex)
    {
      // Template or enumeration failures are logged and swallowed, which can leave only some
      // children added.
      MobileApp.Instance.LogException(ex);
    }
  }

  /// <summary>
  /// Clears all children and then appends one view per item in enumeration order. On the
  /// collection-change path there is no try/catch, so exceptions reach whoever raised the event.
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
    // The sender is the collection that raised the event, so its full current contents are
    // re-rendered and e is not read.
    HandleItemsUpdates(sender);
  }
}
