/*
 * Message whose Value is a Parameters bundle of movie metadata, a WatchListChangeAction and an int
 * id; the constructor copies all three onto the message, so receivers can read them directly or
 * through Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;
using Lanrovo.Mobile.Enums;

namespace Lanrovo.Mobile.Messages;

public class WatchListChangeMessage : ValueChangedMessage<WatchListChangeMessage.Parameters>
{
    /// <summary>
    /// Immutable bundle: each property is fixed by the primary constructor.
    /// </summary>
    public class Parameters(MovieMetaData movie, WatchListChangeAction action, int lanrovoMovieId)
    {
        public MovieMetaData Movie { get; } = movie;

        public WatchListChangeAction Action { get; } = action;

        public int LanrovoMoveId { get; } = lanrovoMovieId;
    }

    public MovieMetaData Movie { get; protected set; }

    public WatchListChangeAction Action { get; protected set; }

    public int LanrovoMoveId { get; protected set; }

    /// <summary>
    /// A null parms throws NullReferenceException at the first property read, since nothing checks
    /// it first.
    /// </summary>
    public WatchListChangeMessage(Parameters parms) : base(parms)
    {
        Movie = parms.Movie;
        Action = parms.Action;
        LanrovoMoveId = parms.LanrovoMoveId;
    }
}
