/*
 * Chooses full or abbreviated month names; FullName is the zero default.
 */
namespace Lanrovo.Mobile.Models
{
    public enum MonthDisplayType
    {
        FullName,
        Abbreviated
    }
}
