using System;

public static class TimeHelper
{
    public const long OneSecond = TimeSpan.TicksPerSecond;
    public const long OneHour = TimeSpan.TicksPerHour;
    public const long OneDay = TimeSpan.TicksPerDay;

    public static long GetDiffFromNowInTicks(long ticks) => DateTime.Now.Ticks - ticks;

    public static string GetTimeStringFormated(TimeSpan span)
    {
        if (span.TotalDays >= 1) return $"{(int) span.TotalDays}d {span.Hours}h";
        if (span.TotalHours >= 1) return $"{span.Hours}h {span.Minutes}m";
        return $"{span.Minutes}m {span.Seconds}s";
    }

    public static string GetTimeStringFormatNoSpace(DateTime time) => time.ToString("dd/MM/yyyy");
}
