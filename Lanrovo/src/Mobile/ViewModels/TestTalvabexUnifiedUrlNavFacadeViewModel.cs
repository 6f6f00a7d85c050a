/*
 * A test page that builds site URLs from the current environment's base web URL and hands them to
 * the unified URL navigation facade. Initialize copies the fixed slug-to-label dictionary into
 * TestMovieSegments for binding, then calls the base. MovieSegement holds the chosen slug and
 * starts as "coming-soon". Both commands catch and print any exception, so a failed open stays
 * inside the command.
 */
using Lanrovo.Mobile.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanrovo.Mobile.ViewModels;

public partial class TestTalvabexUnifiedUrlNavFacadeViewModel : TalvabexViewModel
{
    #region Private members

    private ITalvabexUnifiedUrlNavFacade _talvabexUnifiedUrlNavFacade;
    [ObservableProperty]
    private string? _movieSegement = "coming-soon";
    [ObservableProperty]
    private List<TestMovieSegment>? _testMovieSegments;

    /// <summary>
    /// Keys are URL path segments and values are their display labels.
    /// </summary>
    private Dictionary<string, string> _segments = new Dictionary<string, string>
     {
         { "coming-soon" , "Coming Soon" },
         { "now-playing" , "Now Playing" },
         { "events" , "Events" },
         { "featured" , "Featured" },
         { "foreign" , "Foreign" },
         { "cinearts" , "CinéArts" },
         { "lanrovo-xd" , "Lanrovo XD" }
     };

    #endregion

    #region constructors and destructors

    public TestTalvabexUnifiedUrlNavFacadeViewModel(ITalvabexUnifiedUrlNavFacade talvabexUnifiedUrlNavFacade)
    {
        _talvabexUnifiedUrlNavFacade = talvabexUnifiedUrlNavFacade;
    }

    #endregion

    #region Public methods
    public override Task Initialize()
    {
        // A fresh list is built on every Initialize, so repeated calls do not duplicate entries.
        TestMovieSegments = new List<TestMovieSegment>();
        foreach (var segment in _segments)
        {
            TestMovieSegments.Add(new TestMovieSegment { Key = segment.Key, Value =  segment.Value});
        }

        return base.Initialize();
    }

    #endregion

    #region Relay commands

    [RelayCommand]
    public async Task NavigateToMovieSegment()
    {
        try
        {
            // Blank or whitespace input opens nothing; otherwise, for example, " events " with
            // base URL B becomes B + "/movies/events".
            if (!string.IsNullOrWhiteSpace(MovieSegement))
            {
                var url = MobileApp.Instance.AppEnvironment.BaseWebUrl + "/movies/" + MovieSegement.Trim();
                await _talvabexUnifiedUrlNavFacade.OpenUrl(url);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
    }

    [RelayCommand]
    public async Task NavigateToEmailSubsciptions()
    {
        try
        {
            var url = MobileApp.Instance.AppEnvironment.BaseWebUrl + "/account/subscriptions";
            await _talvabexUnifiedUrlNavFacade.OpenUrl(url);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
    }

    #endregion
}

/// <summary>
/// Pairs a segment slug with its label for display.
/// </summary>
public class TestMovieSegment
{
    public string? Key { get; set; }

    public string? Value { get; set; }
}
