/*
 * Formats a date as hyphen-separated month-day-year without zero padding, dropping the time.
 */
using System;

namespace Lanrovo.Web.Umbraco.Mobile.ApiClients.Extensions
{
    public static class DateTimeExtensions
    {
        public static string ToUrlString(this DateTime input)
        {
            return input.ToString("M-d-yyyy");
        }
    }
}
