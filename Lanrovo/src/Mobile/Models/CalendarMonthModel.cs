/*
 * Describes one month by code, full name and abbreviation, and picks the text ToString shows from
 * a display type fixed at construction; equality and hashing use only the code.
 */
namespace Lanrovo.Mobile.Models;

public class CalendarMonthModel
{
    MonthDisplayType _monthDisplayType;
    public int Code { get; private set; }
    public string Name { get; private set; }
    public string Abbreviation { get; private set; }

    public CalendarMonthModel(int code, string name, string abbreviation, MonthDisplayType monthDisplayType)
    {
        Code = code;
        Name = name;
        Abbreviation = abbreviation;
        _monthDisplayType = monthDisplayType;
    }

    public override string ToString()
    {
        // Any value other than the two named ones, such as an undefined enum value, falls back to
        // the full name.
        var displayName = _monthDisplayType switch
        {
            MonthDisplayType.FullName => Name,
            MonthDisplayType.Abbreviated => Abbreviation,
            _ => Name,
        };        
        return displayName;
    }

    public override bool Equals(object obj)
    {
        CalendarMonthModel calendarMonthModel = obj as CalendarMonthModel;

        if (calendarMonthModel is null)
        {
            return false;
        }

        // Only the code is compared, so a code-3 month built for full names equals a code-3 month
        // built for abbreviations.
        return calendarMonthModel.Code == Code;
    }

    public override int GetHashCode()
    {
        return Code.GetHashCode();
    }
}
