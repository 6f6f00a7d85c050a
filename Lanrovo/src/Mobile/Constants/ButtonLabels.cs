namespace Lanrovo.Mobile.Constants
{
	/// <summary>
	/// Button text of the app's alerts.
	/// </summary>
	public static class ButtonLabels
	{
		public const string OK = "OK";
	}
}
