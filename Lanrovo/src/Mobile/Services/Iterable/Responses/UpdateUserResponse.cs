/*
 * Reply to users/update, with nothing beyond the inherited Code, Msg and Params.
 */
using Newtonsoft.Json;

namespace Lanrovo.Mobile.Services.Iterable.Responses
{
    public class UpdateUserResponse : IterableApiResponse
    {
    }
}
