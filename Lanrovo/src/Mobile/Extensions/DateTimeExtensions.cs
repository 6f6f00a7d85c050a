/*
 * Formatting and conversion helpers for showtime dates. Several display methods treat times before
 * 6 a.m. as belonging to the previous day's listings. DateTime.MinValue or a null date renders as
 * NO_DATE_TEXT. Conversions produce Unix milliseconds, or map a wall-clock time in a theater's
 * time zone to UTC, with MinValue returned when conversion is impossible.
 */
using System;
using System.Globalization;

namespace Lanrovo.Mobile.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Placeholder text the formatters return when there is no usable date.
        /// </summary>
        private const string NO_DATE_TEXT = "--";

        public static long ToEpoch(this DateTime dateTime)
        {
            // Converting first makes local and UTC inputs give the same instant, and
            // ToUniversalTime treats an Unspecified value as local. The epoch is read as UTC
            // midnight, so one second after it yields 1000.
            DateTime initialDate = dateTime.ToUniversalTime();
            var ts = (initialDate - new DateTime(1970, 1, 1));
            return (long)ts.TotalMilliseconds;
        }

        public static DateTime GetCurrentTimeForTimeZone(TimeZoneInfo timeZoneInfo)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZoneInfo);
        }

        public static DateTime ConvertToUtc(this DateTime dateTime, TimeZoneInfo timeZoneInfo)
        {
            try
            {
                // A null zone and any conversion error both return MinValue. ShowtimeExtensions
                // treats that value as "not converted" and falls back to local time.
                if (timeZoneInfo == null)
                    return DateTime.MinValue;

                // Forcing the Kind to Unspecified makes the value read as a wall-clock time in
                // timeZoneInfo. ConvertTimeToUtc rejects a Local-kind value paired with a
                // different zone, and a time skipped by a daylight-saving change also throws,
                // landing in the catch.
                var unspecifiedDate = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
                return TimeZoneInfo.ConvertTimeToUtc(unspecifiedDate, timeZoneInfo);
            }
            catch
            {
                return DateTime.MinValue;
            }
        }
       
        public static string FormatShowtime(this DateTime showtime)
        {
            var formattedString = string.Format("{0} at {1}", showtime.ToString("MMM d, yyyy"), showtime.ToString("t"));

            // Hours 0–5 count as the previous day's late show, so 01:30 on the 5th prints with the
            // 4th's date. Because this branch is checked first, such a showtime is never labelled
            // Today.
            if (showtime.Hour < 6)
            {
                showtime = showtime.AddDays(-1);
                formattedString = string.Format("{0} at {1}", showtime.ToString("MMM d, yyyy"), showtime.ToString("t"));
            }
            else if (showtime.Date == DateTime.Today.Date)
            {
                formattedString = string.Format("Today at {0}", showtime.ToString("t"));
            }

            // Lowercases the designator only where the culture's short time pattern produces " AM"
            // or " PM".
            formattedString = formattedString.Replace(" PM", " pm").Replace(" AM", " am");

            return formattedString;
        }

        public static string FormatShowtimeDate(this DateTime showtime)
        {
            var formattedString = string.Format("{0}, {1}",
                showtime.DayOfWeek,
                showtime.ToString("M"));

            // Same late-night rule as FormatShowtime: a Saturday 01:00 showtime reads "Friday
            // Night, " followed by Friday's month and day.
            if (showtime.Hour < 6)
            {
                showtime = showtime.AddDays(-1);
                formattedString = string.Format("{0} Night, {1}",
                    showtime.DayOfWeek,
                    showtime.ToString("M"));
            }
            else if (showtime.Date == DateTime.Today.Date)
            {
                formattedString = string.Format("Today, {0}", showtime.ToString("M"));
            }
            return formattedString;
        }

        public static string DateFormatted(this DateTime dateTime)
        {
            // Only dates are compared, so any time today gives Today. Other dates give the weekday
            // name, the month name and a two-digit day.
            return dateTime.Date == DateTime.Today
                ? "Today"
                : $"{dateTime:dddd}, {dateTime:MMMM dd}";
        }

        public static string FormatShowDateLong(this DateTime showtime)
        {
            if (showtime == DateTime.MinValue)
                return NO_DATE_TEXT;

            // The h:mm pattern omits the designator, so tt is formatted and lowercased separately.
            // In an English culture, 21:05 today gives "Today at 9:05 pm".
            var amOrPm = showtime.ToString("tt").ToLowerInvariant();

            return showtime.Date == DateTime.Today
                ? $"Today at {showtime:h:mm} {amOrPm}"
                : $"{showtime:dddd}, {showtime:MMMM dd} at {showtime:h:mm} {amOrPm}";
        }

        public static string FormatShowtimeTime(this DateTime showtime)
        {
            // Short-time pattern with am/pm lowercased: the time part of FormatShowtime without
            // any date.
            return string.Format("{0}",
                showtime.ToString("t")).Replace(" PM", " pm").Replace(" AM", " am");
        }

        public static bool IsLateNightWindow(this DateTime date)
        {
            var isLateNight = false;

            var startTime = new TimeSpan(0, 0, 0);
            var endTime = new TimeSpan(5, 59, 59);
            // The result comes from the device's current local time of day. It is true from
            // midnight through 05:59:59, which matches the before-6 rule the formatters use.
            var currentTime = DateTime.Now.TimeOfDay;

            if (currentTime >= startTime && currentTime <= endTime)
            {
                isLateNight = true;
            }

            return isLateNight;
        }

        public static string FormatDate(this DateTime? date)
        {
            // A null date renders the placeholder. Otherwise the non-nullable overload decides,
            // and it also maps MinValue to the placeholder.
            if (!date.HasValue)
                return NO_DATE_TEXT;

            return FormatDate(date.Value);
        }

        public static string FormatDate(this DateTime date)
        {
            // Only dates after MinValue are formatted: full month name, unpadded day and
            // four-digit year.
            if (date > DateTime.MinValue)
                return date.ToString("MMMM d, yyyy");

            return NO_DATE_TEXT;
        }

        public static string FormatForIterable(this DateTime date)
        {
            // zzz appends the UTC offset as ±hh:mm after a 24-hour time.
            return date.ToString("yyyy-MM-dd HH:mm:ss zzz");
        }

        public static string FormatIso8601Utc(this DateTime date)
        {
            // T and Z are written as literal characters and the value is not converted. The output
            // is therefore a true UTC timestamp only when the input is already UTC. The invariant
            // culture keeps separators and digits fixed.
            return date.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
        }

        public static string MovieDayTypeText(this DateTime date)
        {
            var dayOfWeek = date.DayOfWeek;

            // Friday counts as weekend together with Saturday and Sunday; Monday through Thursday
            // return WeekDay.
            switch (dayOfWeek)
            {
                case DayOfWeek.Friday:
                case DayOfWeek.Saturday:
                case DayOfWeek.Sunday:
                    return "Weekend";

                default:
                    return "WeekDay";
            }
        }
    }
}
