/*
 * Reply to registerDeviceToken; carries only the inherited Code, Msg and Params.
 */
namespace Lanrovo.Mobile.Services.Iterable.Responses
{
    public class RegisterDeviceResponse : IterableApiResponse
    {
    }
}
