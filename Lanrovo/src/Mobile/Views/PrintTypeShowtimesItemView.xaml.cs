/*
 * Builds a three-column grid of showtime cells from the bound print-type view model and swaps it
 * into the showtimes layout. Each time a ShowtimesByPrintTypeViewModel becomes the binding
 * context, the view sets its background, computes the row count, fills the grid row by row and may
 * add a share cell in the last row's third column.
 */
using System.Runtime.CompilerServices;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Views;


public partial class PrintTypeShowtimesItemView
{
    /// <summary>
    /// Set from the binding context before the grid is built; FillGrid reads it to decide on the
    /// share cell.
    /// </summary>
    private ShowtimesByPrintTypeViewModel ViewModel;
    /// <summary>
    /// Computed in CreateShowtimesGrid before FillGrid runs, which uses it to place the share cell
    /// on the last row.
    /// </summary>
    private int _rowCount;

    public PrintTypeShowtimesItemView()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // Other context types leave the previously built grid in place.
        if (BindingContext is ShowtimesByPrintTypeViewModel showtimesListViewModel)
        {
            ViewModel = showtimesListViewModel;
            // Spotlighted movies take their background from the view model, and the label color
            // follows its light-theme flag.
            if (ViewModel.Movie.IsSpotlightedMovie)
            {
                mainGrid.BackgroundColor = ViewModel.SpotlightViewBackgroundColor;

                AccessabilityLabel.TextColor = ViewModel.IsSpotlightedMovieLightTheme ? App.Current.NamedResources.lightBlack : App.Current.NamedResources.darkWhite;
            }
            else
            {
                mainGrid.SetAppThemeColor(VisualElement.BackgroundColorProperty, App.Current.NamedResources.backgroundColor_1, App.Current.NamedResources.backgroundColor_2);
            }

            // The whole grid is rebuilt on every matching context change.
            CreateShowtimesGrid(ViewModel.StartTimesForiOS);
        }

    }


    private void CreateShowtimesGrid(List<StartTimeViewModel> showtimes)
    {
        var showtimesCount = showtimes.Count();
        // Fewer than three showtimes, including none, fit one row, leaving column 2 free for the
        // share cell.
        if (showtimesCount < 3)
        {
            _rowCount = 1;
        }
        else
        {
            // A multiple of three fills every column, so an extra row keeps a slot for the share
            // cell; for example, 6 showtimes give 3 rows.
            if (showtimesCount % 3 == 0)
            {
                _rowCount = showtimesCount / 3 + 1;
            }
            else
            {
                // Otherwise the count is rounded up; for example, 4 showtimes give 4 / 3 = 1, then
                // 2, so the last row's column 2 stays empty.
                _rowCount = showtimesCount / 3;
                if (_rowCount < showtimesCount)
                {
                    _rowCount++;
                }
            }
        }

        var showtimesGrid = new Grid()
        {
            ColumnDefinitions =
            [
                new ColumnDefinition(),
                new ColumnDefinition(),
                new ColumnDefinition()
            ],
            RowDefinitions = MakeRowDefinitions(_rowCount),
            ColumnSpacing = 5,
            RowSpacing = 5,
        };

        FillGrid(showtimesGrid, showtimes);

        // Batching makes the clear and add one layout update; clearing drops the grid from an
        // earlier context.
        showtimesLayout.BatchBegin();
        showtimesLayout.Children.Clear();
        showtimesLayout.Add(showtimesGrid);
        showtimesLayout.BatchCommit();
    }



    private RowDefinitionCollection MakeRowDefinitions(int rowCount)
    {
        var rdc = new RowDefinitionCollection();
        // Every row is a fixed height of 50.
        var rd = new RowDefinition { Height = new GridLength(50) };
        for (var i = 0; i < rowCount; i++)
        {
            rdc.Add(rd);
        }
        return rdc;
    }



    private void FillGrid(Grid showtimesGrid, List<StartTimeViewModel> showtimes)
    {
        try
        {
            int c = 0;
            int r = 0;

            foreach (var item in showtimes)
            {
                // A null item or showtime leaves its cell empty, but the column still advances
                // below.
                if (item?.Showtime is not null)
                {
                    View item2add;
                    if (!item.Showtime.IsVR)
                    {
                        item2add = new ShowtimeDataTemplate()
                        {
                            BindingContext = item
                        };
                    }
                    else
                    {
                        item2add = new ShowtimeVrItemTemplate()
                        {
                            BindingContext = item
                        };
                    }

                    showtimesGrid.Add(item2add, c, r);
                }                

                // Cells fill row-major and wrap after column 2.
                c++;
                if (c > 2)
                {
                    c = 0;
                    r++;
                }            
            }

            if (ViewModel?.SellableShowtimes is not null 
                && ViewModel.Theater is not null
                && ViewModel.PrintTypeName is not null               
                )
            {
                if (ViewModel.PrintTypeShowtimes?.Showtimes?.Count > 0 && ViewModel.Movie is not null)
                {
                    var shareModel = new ShareShowtimeItemViewModel(ViewModel.SellableShowtimes, ViewModel.Theater, ViewModel.PrintTypeName, ViewModel.PrintTypeShowtimes.Showtimes[0], ViewModel.Movie);
                    // Column 2 of the last row is kept free by the row-count rules.
                    showtimesGrid.Add(new ShareShowtimeItemTemplate()
                    {
                        BindingContext = shareModel
                    },
                        2, _rowCount - 1);
                }
            }
        }
        catch (System.Exception ex)
        {
            // On failure the cells added so far stay in the grid.
            MobileApp.Instance?.LogException(ex);
        }
    }
}
