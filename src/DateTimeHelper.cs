using System;

/// <summary>
/// The game's clock.
/// </summary>
public static class DateTimeHelper
{
    /// <summary>
    /// Local time now.
    /// </summary>
    public static DateTime GetTimeNow()
    {
        return DateTime.Now;
    }
}
