/*
 * Backs the sort-and-filter screen for movies. `Prepare` stores the caller's parameters: earlier
 * selections, the current sort and a completion callback. `Initialize` then calls `LoadData`,
 * which fetches the filter categories, marks items that match earlier selections, and replays
 * those items through `CheckBoxChanged` to seed `UserSelectedFilterCategories`. Preselection only
 * takes effect if `Prepare` ran before `LoadData`, because `ItemSelected` reads `_parameters`.
 * After that, checkbox and radio commands edit the selections. Apply hands them to the callback
 * and closes, while Clear resets them.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Lanrovo.Mobile.Enums;
using Lanrovo.Mobile.Models;
using Lanrovo.Mobile.Services;
using Lanrovo.Web.Umbraco.Mobile.ApiClients.Interfaces;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class SortFilterMoviesViewModel : TalvabexViewModel<SortFilterMoviesViewModel.Parameters>, ICloseOnSignOut
    {
        /// <summary>
        /// Every category and item returned by the server. Each item's `IsSelected` drives its
        /// checkbox.
        /// </summary>
        private List<FilterCategory> _allFilters;

        public List<FilterCategory> AllFilters
        {
            get => _allFilters;
            set => SetProperty(ref _allFilters, value);
        }

        /// <summary>
        /// Selected items grouped by category, built only through `CheckBoxChanged`. It holds the
        /// same `Item` objects as `AllFilters`.
        /// </summary>
        private List<FilterCategory> _userSelectedFilterCategories;

        public List<FilterCategory> UserSelectedFilterCategories
        {
            get => _userSelectedFilterCategories;
            private set => SetProperty(ref _userSelectedFilterCategories, value);
        }

        /// <summary>
        /// Pairs each loaded item with its category name so `CheckBoxChanged` can find an item's
        /// category by its `Value`. Pairs are appended on each load, and `FirstOrDefault` returns
        /// the earliest match.
        /// </summary>
        private List<KeyValuePair<string, Item>> _lookupFilters;
        private SortType _userSelectedSortType;

        public SortType UserSelectedSortType
        {
            get => _userSelectedSortType;
            private set => SetProperty(ref _userSelectedSortType, value);
        }

        public ICommand CheckBoxChangedCommand { get; set; }
        public ICommand RadioButtonCheckedCommand { get; set; }
        public ICommand ClearFiltersCommand { get; set; }
        public ICommand ApplyFiltersCommand { get; set; }
        private Parameters _parameters;
        private readonly IMoviesClient _moviesClient;

        public SortFilterMoviesViewModel(IMoviesClient moviesClient)
        {
            _moviesClient = moviesClient;

            Title = "Sort and Filter";

            CheckBoxChangedCommand = SetupCommand<Item>(CheckBoxChanged, true);
            RadioButtonCheckedCommand = SetupCommand<SortType>(RadioButtonChecked, true);
            ClearFiltersCommand = SetupCommand(ClearFilters, true);
            ApplyFiltersCommand = SetupAsyncCommand(ApplyFilters);

            // Both lists start empty, not null, so `CheckBoxChanged` can add to them before any
            // load.
            AllFilters = new List<FilterCategory>();
            UserSelectedFilterCategories = new List<FilterCategory>();

            _lookupFilters = new List<KeyValuePair<string, Item>>();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            await LoadData();
        }


        /// <summary>
        /// Raises `IsBusy` for the duration of the call. Any exception from the client or the
        /// mapping is logged and not rethrown.
        /// </summary>
        public async Task LoadData()
        {
            IsBusy = true;

            try
            {
                var filtersListResponse = await _moviesClient.GetMoviesFilters();

                // A null response or null `Data` leaves `AllFilters` and the lookup as they were.
                if (filtersListResponse?.Data != null)
                {
                    // Each key/value entry of `Data` becomes one category, and each value in it
                    // becomes an `Item`. The item is preselected when `ItemSelected` matches its
                    // `Value`.
                    var filterCategories = filtersListResponse.Data.ToList().ConvertAll(x =>
                    {
                        return new FilterCategory
                        {
                            Category = x.Key,
                            Items = x.Value.Select(v =>
                            {
                                return new Item
                                {
                                    Value = v.Value,
                                    DisplayName = v.DisplayName,
                                    IsSelected = ItemSelected(v.Value)
                                };
                            }).ToList()
                        };
                    });

                    AllFilters = new List<FilterCategory>(filterCategories);

                    AllFilters.ForEach(x =>
                    {
                        x.Items.ForEach(i =>
                        {
                            _lookupFilters.Add(new KeyValuePair<string, Item>(x.Category, i));

                            // `UserSelectedFilterCategories` is empty here, so replaying a
                            // preselected item adds it. For example, a parameter item "imax"
                            // matches server value "IMAX" in category "Format", which creates a
                            // "Format" category holding that item.
                            if (i.IsSelected)
                            {
                                CheckBoxChanged(i);
                            }
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns false when there are no parameters or the list is empty. Otherwise it matches
        /// values ignoring case, unlike the exact `==` in `CheckBoxChanged`.
        /// </summary>
        private bool ItemSelected(string itemValue)
        {
            if (_parameters?.Items == null || _parameters.Items.Count == 0)
                return false;

            return _parameters.Items.Exists(i => string.Equals(i.Value, itemValue, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Unchecks every item, resets the sort to Popular and empties the selections. The caller
        /// learns of this only if Apply is pressed afterwards.
        /// </summary>
        private void ClearFilters()
        {
            try
            {
                AllFilters?.ForEach(x => x.Items?.ForEach(i => i.IsSelected = false));
                UserSelectedSortType = SortType.Popular;
                UserSelectedFilterCategories?.Clear();
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        private async Task ApplyFilters()
        {
            try
            {
                // Only `_parameters` is null-checked. A null handler throws here, the exception is
                // logged below, and `Close` is not reached.
                _parameters?.ApplyFiltersCompletionHandler.Invoke(UserSelectedFilterCategories, UserSelectedSortType);
                await Close();
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// Toggles an item's membership in its category's selection list. Tapping "3D" in "Format"
        /// with no "Format" entry creates one holding [3D]. Tapping it again removes it, leaving
        /// "Format" with an empty item list.
        /// </summary>
        private void CheckBoxChanged(Item item)
        {
            if (item == null)
                return;

            try
            {
                var dictionaryItem = _lookupFilters.FirstOrDefault(x => x.Value.Value == item.Value);

                // When no pair matches, `FirstOrDefault` returns a default pair whose `Key` is
                // null, and the tap is ignored.
                if (dictionaryItem.Key != null)
                {
                    var filterCategory = UserSelectedFilterCategories.FirstOrDefault(x => x.Category == dictionaryItem.Key);

                    if (filterCategory != null)
                    {
                        // `Remove` returns false when the item, by its equality, is not in the
                        // list. In that case the item is added instead.
                        if (!filterCategory.Items.Remove(item))
                        {
                            filterCategory.Items.Add(item);
                        }
                    }
                    else
                    {
                        filterCategory = new FilterCategory()
                        {
                            Category = dictionaryItem.Key,
                            Items = new List<Item>() { item }
                        };

                        UserSelectedFilterCategories.Add(filterCategory);
                    }
                }
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        private void RadioButtonChecked(SortType sortType)
        {
            try
            {
                UserSelectedSortType = sortType;
            }
            catch (Exception ex)
            {
                MobileApp.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// Keeps the caller's parameters for `ItemSelected` and `ApplyFilters`. The sort type is
        /// copied only when parameters are given, otherwise it stays at its default.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            _parameters = parameter;

            if (_parameters != null)
                UserSelectedSortType = _parameters.SelectedSortType;
        }

        /// <summary>
        /// Input supplied by whoever opens this screen. `Items` are earlier selections matched by
        /// value, and the handler receives the final categories and sort.
        /// </summary>
        public class Parameters
        {
            public Action<List<FilterCategory>, SortType> ApplyFiltersCompletionHandler { get; set; }
            public List<Item> Items { get; set; }
            public SortType SelectedSortType { get; set; }
        }
    }
}
