/*
 * Reply to events/track, plus the shared base class whose Code, Msg and Params every reply type
 * inherits.
 */
namespace Lanrovo.Mobile.Services.Iterable.Responses
{
    public class TrackEventResponse : IterableApiResponse
    {
    }

    public class IterableApiResponse
    {
        public string Code { get; set; }

        public string Msg { get; set; }

        public object Params { get; set; }
    }
}
