/*
 * Holds tabs in a horizontal stack inside a scroll view so that overflowing tabs can scroll.
 * AddTab appends tabs in call order and ignores tabIndex.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Lanrovo.Mobile.Views;

public partial class TalvabexScrollableTabContainerView : ITalvabexTabContainerView
{
    public View View => this;

    public ScrollView ContainerScroll => TabContainerScroll;

    public HorizontalStackLayout ContainerStack => TabContainer;

    public TalvabexScrollableTabContainerView()
    {
        InitializeComponent();
    }

    public void AddTab(TalvabexTabView tabView, int tabIndex)
    {
        TabContainer.Children.Add(tabView);
    }

    public void ClearTabs()
    {
        TabContainer.Children.Clear();
    }
}
