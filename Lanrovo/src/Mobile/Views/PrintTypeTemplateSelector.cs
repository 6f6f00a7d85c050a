/*
 * Picks an image or text template for each print type item by its ShowImage flag, not by type
 * lookup. Both templates are built once in the constructor and reused for every item, and items of
 * any other type get a blank template.
 */
using Lanrovo.Mobile.ViewModels;
using Microsoft.Maui.Controls;

namespace Lanrovo.Mobile.Views;

public class PrintTypeTemplateSelector : DataTemplateSelector
{
	readonly DataTemplate PrintTypeImageTemplate;
	readonly DataTemplate PrintTypeTextTemplate;

	readonly DataTemplate BlankTemplate = new DataTemplate();

	public PrintTypeTemplateSelector()
	{
		this.PrintTypeImageTemplate = new DataTemplate(typeof(PrintTypeItemImageTemplate));
		this.PrintTypeTextTemplate = new DataTemplate(typeof(PrintTypeItemTextTemplate));
	}

	protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
	{
		if (item is PrintTypeViewModel printType)
		{
			return printType.ShowImage ? this.PrintTypeImageTemplate : this.PrintTypeTextTemplate;
		}

		return BlankTemplate;
	}
}
