/*
 * Builds string lists and month models for date pickers: abbreviated month names, day numbers for
 * a month, a run of years starting at the current one, and calendar month models.
 * GetCalendarMonths reads names from the current culture rather than the receiver.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Lanrovo.Mobile.Models;

namespace Lanrovo.Mobile.Extensions
{
    public static class DateTimeFormatInfoExtensions
    {
        public static List<string> GetAbbreviatedMonthNames(this DateTimeFormatInfo dateTimeFormatInfo)
        {
            var monthNames = new List<string>(12);

            for (int i = 0; i < 12; i++)
            {
                // Each abbreviation is the first three characters of the full name, so September
                // gives Sep. A name shorter than three characters would throw.
                monthNames.Add(dateTimeFormatInfo.GetMonthName(i+1).Substring(0, 3));
            }

            return monthNames;
        }

        public static List<string> GetDaysForMonth(this DateTimeFormatInfo dateTimeFormatInfo,int month, int year)
        {
            // Throws for a month outside 1–12. February of a leap year yields "1" through "29".
            var daysCount = DateTime.DaysInMonth(year, month);
            var days = new List<string>();

            for (int i = 1; i <= daysCount; i++)
            {
                days.Add(i.ToString());
            }

            return days;
        }

        public static List<string> GetListOfYears(this DateTimeFormatInfo dateTimeFormatInfo,int numberOfYears)
        {
            var years = new List<string>();

            for (int i = 0; i < numberOfYears; i++)
            {
                // Years count up from the current year: 3 yields this year and the next two. Zero
                // or a negative count gives an empty list.
                years.Add((DateTime.Now.Year+i).ToString());
            }

            return years;
        }

        public static List<CalendarMonthModel> GetCalendarMonths(this DateTimeFormatInfo dateTimeFormatInfo,MonthDisplayType monthDisplayType)
        {
            var months = new List<CalendarMonthModel>();
            var monthNames = DateTimeFormatInfo.CurrentInfo.MonthNames;

            for (var i = 0; i < monthNames.Length; i++)
            {
                var month = monthNames[i];
                // MonthNames has 13 entries, and the 13th is empty for 12-month calendars, so the
                // blank check skips it. i+1 is the one-based month number.
                if (!string.IsNullOrWhiteSpace(month))
                {
                    months.Add(new CalendarMonthModel(i+1,month,
                        DateTimeFormatInfo.CurrentInfo.GetAbbreviatedMonthName(i+1),monthDisplayType));
                }
            }

            return months;
        }
    }
}
