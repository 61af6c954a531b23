using System;
using System.Globalization;

public static class DateTimeExtension
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Seconds since 1970 UTC; a local time is converted first, so it reads back the same in the
    /// same time zone.
    /// </summary>
    public static int ToUnixTimestamp(this DateTime time)
    {
        return (int)(time.ToUniversalTime() - Epoch).TotalSeconds;
    }

    public static DateTime FromUnixTimestamp(this int timestamp)
    {
        return Epoch.AddSeconds(timestamp).ToLocalTime();
    }

    /// <summary>
    /// e.g. "2026-12-14", which DateTime.Parse reads back.
    /// </summary>
    public static string ToYYYYMMDD(this DateTime time)
    {
        return time.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    public static int GetWeekISO(this DateTime time)
    {
        return ISOWeek.GetWeekOfYear(time);
    }
}
