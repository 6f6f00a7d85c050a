 /*
  * Wraps one theater record for data binding, turning its fields into display strings and reading
  * its favorite and selected state from the Account and MobileApp singletons. Those derived
  * properties are computed on every read rather than stored, so anything that changes their inputs
  * must raise change notifications itself, as ToggleFavorite does. Static helpers convert between
  * theater records and collections of these view models in both directions.
  */
 using System.Collections.ObjectModel;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class TheaterViewModel : TalvabexViewModel
    {
        /// <summary>
        /// The toolkit generates a Theater property from this field that raises change notification
        /// for Theater alone, not for the derived address and state properties below.
        /// </summary>
        [ObservableProperty]
        BasicTheater theater;

        public bool IsFavorite { get { return Account.Instance.IsFavorite(Theater); } }

        public bool IsSelected
        {
            get
            {
                // True only when both a selected theater and this theater exist and their Ids
                // match; either one missing gives false.
                if (MobileApp.Instance.SelectedTheater == null | this.Theater == null)
                    return false;

                return MobileApp.Instance.SelectedTheater.Id == this.Theater.Id;
            }
        }

        public string FullAddress
        {
            get
            {
                if (Theater == null)
                    return string.Empty;

                // The street part may already hold two lines, so the full address comes out as two
                // or three lines.
                return StreetAddress + System.Environment.NewLine + CityStateZip;
            }
        }

        public string StreetAddress
        {
            get
            {
                if (Theater == null)
                    return string.Empty;

                // A null or empty second line is dropped so the street part does not end with a
                // blank line.
                if (string.IsNullOrEmpty(Theater.AddressLine2))
                    return Theater.AddressLine1;

                return Theater.AddressLine1 + System.Environment.NewLine + Theater.AddressLine2;
            }
        }

        public string CityStateZip
        {
            get
            {
                if (Theater == null)
                    return string.Empty;

                // Produces "City, ST Zip", with a comma after the city and a space before the zip.
                return string.Format("{0}, {1} {2}", Theater.City, Theater.StateAbbreviation, Theater.ZipCode);
            }
        }

        public string CityState
        {
            get
            {
                if (Theater == null)
                    return string.Empty;

                return string.Format("{0}, {1}", Theater.City, Theater.StateAbbreviation);
            }
        }

        public string DistanceCaption
        {
            get
            {
                // Formatting and the reference point are left to MobileApp; only the theater's
                // coordinates are passed in.
                return MobileApp.Instance.DistanceString(Theater.Latitude, Theater.Longitude);
            }
        }

        public TheaterViewModel()
        {

        }

        [RelayCommand]
        async Task ToggleFavorite()
        {
            await Account.Instance.ToggleFavoriteAsync(Theater, this);
            // IsFavorite is recomputed from Account on each read, so bound views only refresh
            // after this manual notification.
            RaisePropertyChanged(nameof(IsFavorite));
        }

        public static TheaterViewModel FromBasicTheater(BasicTheater theater)
        {
            TheaterViewModel theaterViewModel = new TheaterViewModel()
            {
                Theater = theater
            };
            return theaterViewModel;
        }

        public static ObservableCollection<TheaterViewModel> FromBasicTheaterList(IEnumerable<BasicTheater> theaters)
        {
            ObservableCollection<TheaterViewModel> theaterList = new ObservableCollection<TheaterViewModel>();

            // A fresh collection is built each call; the input records are wrapped, not copied.
            foreach (var theater in theaters)
            {
                theaterList.Add(FromBasicTheater(theater));
            }

            return theaterList;
        }

        public static ObservableCollection<TheaterViewModel> FromFavoriteTheaterList(IEnumerable<FavoriteTheater> favoriteTheaters)
        {
            ObservableCollection<TheaterViewModel> theaterList = new ObservableCollection<TheaterViewModel>();

            foreach (var theater in favoriteTheaters)
            {
                // Each favorite record goes straight into the BasicTheater-typed Theater property,
                // so the view model keeps that object itself.
                theaterList.Add(new TheaterViewModel()
                {
                    Theater = theater
                });                
            }

            return theaterList;
        }

        /// <summary>
        /// The inverse of FromBasicTheaterList: unwraps each view model's Theater in collection
        /// order.
        /// </summary>
        public static List<BasicTheater> ToBasicTheaterList(ObservableCollection<TheaterViewModel> observableCollection)
        {
            List<BasicTheater> theaterList = new List<BasicTheater>();

            foreach (var theater in observableCollection)
            {
                theaterList.Add(theater.Theater);
            }

            return theaterList;
        }
    }
}
