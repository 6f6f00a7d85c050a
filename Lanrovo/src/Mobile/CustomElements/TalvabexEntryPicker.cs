namespace Lanrovo.Mobile.CustomElements;

/// <summary>
/// The picker of the app's forms (state, expiration month and year), shown under an entry label.
/// </summary>
public class TalvabexEntryPicker : Picker
{
}
