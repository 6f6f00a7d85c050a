/*
 * Builds the view model for one print type block of a movie's showtimes at a theatre. The main
 * constructor takes the API's ShowtimesByPrintType and derives, in order, spotlight styling, the
 * list of print type badges, one accessibility line, and a StartTimeViewModel for each showtime.
 * It then may append a share item when sharing is enabled and tickets can be sold. Most other
 * properties are read-only views over PrintTypeShowtimes that return empty, null, false or zero
 * when it is null. The parameterless constructor leaves everything unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Lanrovo.Mobile.Enums;
using CommunityToolkit.Mvvm.ComponentModel;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using CommunityToolkit.Mvvm.Input;
using Mopups.Services;
using Mopups.Pages;
using FFImageLoading.Maui;
using Lanrovo.Mobile.Services;

namespace Lanrovo.Mobile.ViewModels
{
    public partial class ShowtimesByPrintTypeViewModel : TalvabexViewModel
    {
        /// <summary>
        /// Used as the leading text of the accessibility line when the block is pass restricted;
        /// both setters here raise a change notice only when the value differs.
        /// </summary>
        private string _restrictionText = "No Passes";
        public string RestrictionText 
        {
            get
            {
                return _restrictionText;
            }
            set
            {
                if (value != _restrictionText)
                {
                    _restrictionText = value;
                    this.RaisePropertyChanged("RestrictionText");
                }
            }
        }
        /// <summary>
        /// Set by GenerateAccessabilityProperty, which the main constructor calls, so this initial
        /// value is replaced during construction.
        /// </summary>
        private string _accessabiltyText = "No Passes";
        public string AccessabiltyText
        {
            get
            {
                return _accessabiltyText;
            }
            set
            {
                if (value != _accessabiltyText)
                {
                    _accessabiltyText = value;
                    this.RaisePropertyChanged("AccessabiltyText");
                }
            }
        }

        [ObservableProperty]
        BasicMovie _movie;

        [ObservableProperty]
        BasicTheater _theater;

        [ObservableProperty]
        bool _passRestricted;
        public List<BasicShowtime> Showtimes
        {
            get
            {
                // Null when no print type block is set, so bindings must allow a null list.
                return this.PrintTypeShowtimes?.Showtimes;
            }
        }

        [ObservableProperty]
        ShowtimesByPrintType _printTypeShowtimes;

        public string PrintTypeName
        {
            get
            {
                if(this.PrintTypeShowtimes != null)
                {
                    // A non-empty seating label is appended after a dash; for example, a print
                    // type named Standard with the label Reserved gives "Standard - Reserved".
                    // Only an exactly empty label leaves the name alone.
                    if(this.PrintTypeShowtimes.GetReservedSeatingDisplayString() == string.Empty)
                    {
                        return this.PrintTypeShowtimes.PrintTypeName;
                    }
                    else
                    {
                        return string.Format("{0} - {1}", this.PrintTypeShowtimes.PrintTypeName, this.PrintTypeShowtimes.GetReservedSeatingDisplayString());
                    }
                }

                return string.Empty;
            }
        }

        public List<PrintTypeViewModel> PrintTypes { get; set; }

        [ObservableProperty]
        bool _hasLuxuryLoungers;

        public List<AccessibilityAttribute> AccessibilityAttributes
        {
            get
            {
                if(this.PrintTypeShowtimes != null)
                {
                    return this.PrintTypeShowtimes.AccessibilityAttributes;
                }

                return null;
            }
        }

        public string LuxuryLoungersText
        {
            get
            {
                return ("Luxury Loungers");
            }
        }

        public bool HasAccessibilityAttributes
        {
            get
            {
                if(this.AccessibilityAttributes != null)
                {
                    // A list that exists but is empty counts as having none.
                    return this.AccessibilityAttributes.Count > 0;
                }

                return false;
            }
        }

        public int AccessibilityAttributesCount
        {
            get
            {
                if(this.AccessibilityAttributes == null)
                {
                    return 0;
                }

                return this.AccessibilityAttributes.Count;
            }
        }

        [ObservableProperty]
        List<StartTimeViewModel> _startTimesForiOS;

        [ObservableProperty]
        Microsoft.Maui.Graphics.Color _spotlightViewBackgroundColor;

        [ObservableProperty]
        bool _isSpotLightMovie;

        [ObservableProperty]
        bool _isSpotlightedMovieLightTheme;

        public List<StartTimeViewModel> SellableShowtimes
        {
            get
            {
                // Works on a copy of the start times and drops the share item, so appending the
                // share item never changes this list or its count.
                return StartTimesForiOS.ToList().FindAll(x => x.CanSellTicket && x is not ShareShowtimeItemViewModel);
            }
        }

        public bool IsShareShowtimesVisible
        {
            get
            {
                // Needs both a sellable showtime and the app setting; this gates the share item in
                // the constructor.
                return SellableShowtimes.Count > 0 && MobileApp.Instance.Settings.EnableShareShowTimes;
            }
        }

        public ShowtimesByPrintTypeViewModel() { }

        public ShowtimesByPrintTypeViewModel(BasicTheater theater, ShowtimesByPrintType showtimes, BasicMovie movie, bool passRestricted=false)
        {
            Movie = movie;
            Theater = theater;
            PassRestricted = passRestricted;
            PrintTypeShowtimes = showtimes;
            PrintTypes = new List<PrintTypeViewModel>();
            IsSpotLightMovie = movie.IsSpotlightedMovie;
            IsSpotlightedMovieLightTheme = movie.IsSpotlightedMovieLightTheme;

            if (IsSpotLightMovie)
            {
                try
                {
                    // The movie's background color string is parsed as a hex color. If parsing
                    // throws, a fixed fallback color is used and the error is logged, so a bad
                    // value does not stop construction.
                    SpotlightViewBackgroundColor = Microsoft.Maui.Graphics.Color.FromArgb(Movie.SpotlightedMovieBackgroundColor);
                }
                catch (Exception ex)
                {
                    SpotlightViewBackgroundColor = Microsoft.Maui.Graphics.Color.FromArgb("#FEC41A");
                    MobileApp.Instance?.LogException(ex);
                }
            }

            // Must run before GenerateAccessabilityProperty, because it sets HasLuxuryLoungers,
            // which that method reads when building the accessibility line.
            GeneratePrintTypeViewModels(PrintTypes);
            GenerateAccessabilityProperty();
            StartTimesForiOS = new List<StartTimeViewModel>();
            // Each start time gets the same theatre, movie and combined print type name, and the
            // block's shared accessibility attribute list.
            foreach (var showTime in this.PrintTypeShowtimes.Showtimes)
            {
                var time = new StartTimeViewModel(_theater, this.PrintTypeName, showTime, _movie)
                {
                    AccessibilityAttributes = this.PrintTypeShowtimes.AccessibilityAttributes,
                };

                StartTimesForiOS.Add(time);
            }


            // When sharing applies, phones and other idioms take different helpers; without
            // sharing, only phones get further handling.
            if (IsShareShowtimesVisible)
            {
                if (Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Phone)
                {
                    AddShareShowtimeButtonWithSpacers();
                }
                else
                {
                    InsertShareShowtimeButton();
                }
            }
            else
            {
                if (Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Phone)
                {
                    AddSpacers();
                }
            }

            this.IsInitialized = true;
        }

        private void AddShareShowtimeButtonWithSpacers()
        {
        }

        private void AddSpacers()
        {
        }

        private void InsertShareShowtimeButton()
        {
            // Index 0 exists here, because this is reached only when IsShareShowtimesVisible found
            // a sellable start time, and each start time was built from an entry of Showtimes.
            var tempStart = PrintTypeShowtimes.Showtimes[0];
            // The sellable showtimes are evaluated before the share item is appended, and the item
            // goes at the end of the list.
            StartTimesForiOS.Add(new ShareShowtimeItemViewModel(SellableShowtimes, Theater, PrintTypeName, tempStart, Movie));
        }

        private void InsertSpacer()
        {
        }

        private void GenerateAccessabilityProperty()
        {
            // Pieces are joined with four spaces and the result is trimmed, so an unrestricted
            // block drops the leading separator. Example: pass restricted, with luxury loungers,
            // seating label Reserved and one attribute named CC gives "No Passes    Luxury
            // Loungers    Reserved    CC"; without the restriction it starts at "Luxury Loungers".
            string restrictionText = string.Empty;

            if (this.PassRestricted)
            {
                restrictionText = this.RestrictionText;
            }

            if (this.HasLuxuryLoungers && string.IsNullOrWhiteSpace(this.LuxuryLoungersText) == false)
            {
                restrictionText += ("    " + this.LuxuryLoungersText);
            }

            var textToAdd = this.PrintTypeShowtimes.GetReservedSeatingDisplayString();
            if (string.IsNullOrWhiteSpace(textToAdd) == false) 
            { 
                restrictionText += ("    " + textToAdd);
            }

            if (this.HasAccessibilityAttributes)
            {
                foreach(AccessibilityAttribute ac in this.AccessibilityAttributes)
                {
                    restrictionText += ("    " + ac.Name);
                }
            }

            AccessabiltyText = restrictionText.Trim();
        }

        private void GeneratePrintTypeViewModels(List<PrintTypeViewModel> printTypes)
        {
            // One flag for the whole block: if any showtime has a non-zero linked id, each badge
            // built in the loop below is marked.
            bool hasLinkedShowtime = this.PrintTypeShowtimes.Showtimes.Any(x => x.LinkedShowtimeId != 0);
            // Badges follow the attributes' display order.
            foreach (PrintAttribute p in this.PrintTypeShowtimes.PrintAttributes.OrderBy(x => x.DisplayOrder))
            {
                var pType = new PrintTypeViewModel();
                pType.HasLinkedShowtime = hasLinkedShowtime;
                pType.IsSpotlightedMovie = this.IsSpotLightMovie;
                pType.IsSpotlightedMovieLightTheme = this.IsSpotlightedMovieLightTheme;
                switch (p.DisplayName)
                {
                    // Names in this group get image badges; Digital Cinema, 35mm Film and any
                    // unlisted name fall to text badges.
                    case "Lanrovo XD":
                    case "Dolby Atmos":
                    case "RealD 3D":
                    case "Ultra 3D":
                    case "Auro Sound":
                    case "D-BOX":
                    case "D-BOX Some Seats":
                    case "Immersive Cinema":
                    case "IMAX 2D":
                    case "IMAX 3D":
                    case "ScreenX":
                    case "Camp Lanrovo":
                        pType.ShowImage = true;
                        pType.PrintTypeValue = p.DisplayName;
                        break;
                    // Luxury Lounger makes no badge: continue skips the rest of the loop body, and
                    // the flag feeds the accessibility line instead.
                    case "Luxury Lounger": 
                        this.HasLuxuryLoungers = true;
                        continue;
                    case "Digital Cinema":
                    case "35mm Film":
                        pType.ShowImage = false;
                        pType.PrintTypeValue = p.DisplayName;
                        break;
                    default:
                        pType.ShowImage = false;
                        pType.PrintTypeValue = p.DisplayName;
                        break;
                }

                pType.Description = p.Description;
                pType.ImageUrl = p.ImageUrl;

                printTypes.Add(pType);
            }

            // The free-text attributes become one more text badge, which uses the same text as its
            // description.
            if(string.IsNullOrEmpty(this.PrintTypeShowtimes.PrintAttributesText) == false)
            {
                var vrPrintType = new PrintTypeViewModel();
                vrPrintType.ShowImage = false;
                vrPrintType.PrintTypeValue = this.PrintTypeShowtimes.PrintAttributesText;
                vrPrintType.Description = this.PrintTypeShowtimes.PrintAttributesText;
                vrPrintType.IsSpotlightedMovie = this.IsSpotLightMovie;
                vrPrintType.IsSpotlightedMovieLightTheme = this.IsSpotlightedMovieLightTheme;

                // These later entries go to this.PrintTypes rather than the parameter; the
                // constructor passes that same list, so all badges land together.
                this.PrintTypes.Add(vrPrintType);
            }

            // Age and height policies are added as plain text badges, each only when the movie is
            // flagged for VR and that policy is non-empty.
            if (this.Movie.FlagVirtualReality)
            {
                if (string.IsNullOrEmpty(this.Movie.VrAgePolicy) == false)
                {
                    var pType = new PrintTypeViewModel();
                    pType.ShowImage = false;
                    pType.PrintTypeValue = this.Movie.VrAgePolicy;

                    this.PrintTypes.Add(pType);
                }

                if (string.IsNullOrEmpty(this.Movie.VrHeightPolicy) == false)
                {
                    var pType = new PrintTypeViewModel();
                    pType.ShowImage = false;
                    pType.PrintTypeValue = this.Movie.VrHeightPolicy;

                    this.PrintTypes.Add(pType);
                }
            }
        }
    }
}
