/*
 * Starts at one, so a default zero matches neither File nor Directory.
 */
namespace Lanrovo.Mobile.ViewModels
{
	public enum FileEntryType
	{
		File = 1,
		Directory,
	}
}
