/*
 * Reply to trackPushOpen; carries only the inherited Code, Msg and Params.
 */
namespace Lanrovo.Mobile.Services.Iterable.Responses
{
    public class TrackPushOpenResponse : IterableApiResponse
    {
    }
}
