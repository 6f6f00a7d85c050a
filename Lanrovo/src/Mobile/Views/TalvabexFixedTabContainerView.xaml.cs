/*
 * Lays tabs out in a grid, putting each tab in row 0 at the column given by its tab index;
 * ClearTabs empties the grid.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views;

public partial class TalvabexFixedTabContainerView : ITalvabexTabContainerView
{
    public View View => this;

    public TalvabexFixedTabContainerView()
    {
        InitializeComponent();
    }
    
    public void AddTab(TalvabexTabView tabView, int tabIndex)
    {
        TabContainerGrid.Add(tabView, column: tabIndex, row: 0);
    }

    public void ClearTabs()
    {
        TabContainerGrid.Children.Clear();
    }
}
