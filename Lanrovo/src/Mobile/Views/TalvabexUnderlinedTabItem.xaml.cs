/*
 * Code-behind for a XAML tab item that hands its named label, grid and underline to overridden
 * accessors, and passes the label's property changes to ContentImplPropertyChanged.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lanrovo.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TalvabexUnderlinedTabItem
{
    public TalvabexUnderlinedTabItem()
	{
		InitializeComponent();
        // Subscribes only after InitializeComponent, which creates InnerLabel.
        InnerLabel.PropertyChanged += ContentImplPropertyChanged;
    }

    protected override Label InnerLabelImpl { get => InnerLabel; }
    protected override Grid GridImpl { get => Grid; }
    protected override BoxView UnderlineImpl { get => Underline; }
    /// <summary>
    /// The content is the same label that InnerLabelImpl returns.
    /// </summary>
    protected override View ContentImpl { get => InnerLabel; }
}
