/*
 * Activation response with no fields beyond the inherited Success flag.
 */
namespace Lanrovo.Mobile.Services.Facebook.Responses
{
	public class ActivateAppResponse : BaseResponse
	{
		// Empty Response
	}
}
