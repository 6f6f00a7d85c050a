/*
 * Decides whether a showtime is still on sale: the start time plus the cutoff plus one minute must
 * be later than now. With timezone lookup enabled, the start is read in the theater's zone and
 * moved to UTC. Otherwise, or when conversion returns MinValue, the local start is compared with
 * local now.
 */
using System;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Extensions;

public static class ShowtimeExtensions
{
    public static bool IsSellable(this BasicShowtime showtime, BasicTheater basicTheater)
    {
        try
        {
            if (showtime == null || basicTheater == null)
            {
                return false;
            }
            
            var cutoff = showtime.IsVR
                ? MobileApp.Instance.Settings.VRShowtimeCutoffMinutes
                : MobileApp.Instance.Settings.ShowtimeCutoffMinutes;
            
            var utcStartTime = DateTime.MinValue;

            if (MobileApp.Instance.Settings.EnableShowtimeTimezoneLookup)
            {
                utcStartTime = showtime.StartTime.ConvertToUtc(basicTheater?.TimeZoneInfo);
            }
            
            if (utcStartTime != DateTime.MinValue)
            {
                // With a cutoff of 10 and a 19:00 UTC start, sales continue until 19:11 UTC.
                return utcStartTime.AddMinutes((cutoff + 1)) > DateTime.Now.ToUniversalTime(); 
            }
            
            return showtime.StartTime.AddMinutes((cutoff + 1)) > DateTime.Now;
        }
        catch (Exception e)
        {
            MobileApp.Instance.LogException(e);
            return false;
        }
    }
}
