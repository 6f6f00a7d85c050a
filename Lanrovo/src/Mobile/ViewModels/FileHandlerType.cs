/*
 * Local is one and Isolated two; the default zero names neither.
 */
namespace Lanrovo.Mobile.ViewModels
{
	public enum FileHandlerType
	{
		Local = 1,
		Isolated,
	}
}
