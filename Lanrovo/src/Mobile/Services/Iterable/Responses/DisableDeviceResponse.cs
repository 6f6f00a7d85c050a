/*
 * Reply to disableDevice; adds nothing to the base Code, Msg and Params.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Responses
{
    public class DisableDeviceResponse : IterableApiResponse
    {
    }
}
