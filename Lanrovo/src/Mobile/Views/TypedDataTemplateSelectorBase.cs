/*
 * Keeps a table from view model type to template, which derived selectors fill through AddMapping,
 * and resolves each item by its exact runtime type.
 */
using System;
using System.Collections.Generic;
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views
{
    public abstract class TypedDataTemplateSelectorBase : DataTemplateSelector
    {
        Dictionary<Type, DataTemplate> _templateMap;
        DataTemplate _defaultTemplate;

        public TypedDataTemplateSelectorBase()
        {
            _templateMap = new Dictionary<Type, DataTemplate>();
            _defaultTemplate = new DataTemplate();
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A subclass of a mapped type falls through to the empty default template.
            if (!_templateMap.TryGetValue(item.GetType(), out var templateType))
                templateType = _defaultTemplate;

            return templateType;
        }

        protected void AddMapping(Type viewModelType, Type visualElementType)
        {
            // Dictionary.Add throws on a duplicate type.
            _templateMap.Add(viewModelType, new DataTemplate(visualElementType));
        }
    }
}
