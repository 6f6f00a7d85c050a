/*
 * Success is the only value read back from any Facebook response.
 */
namespace Lanrovo.Mobile.Services.Facebook.Responses
{
	public class BaseResponse
	{
		public bool Success { get; set; }
	}
}
