namespace Allabex.Utilities;

using System;
using System.Collections.Generic;

/// <summary>
/// Durations as people read them.
/// </summary>
public static class TimeSpanExtender
{
    /// <summary>
    /// The duration in days, hours, minutes and (with withSeconds) seconds, leaving out the parts
    /// that are zero, e.g. "1 ч 5 мин"; shortNames chooses "ч"/"мин"/"с" over the full words.
    /// </summary>
    public static string ToHumanString(this TimeSpan value, bool withSeconds, bool shortNames)
    {
        var parts = new List<string>();
        if (value.Days > 0) parts.Add(value.Days + (shortNames ? " д" : " дн."));
        if (value.Hours > 0) parts.Add(value.Hours + (shortNames ? " ч" : " час."));
        if (value.Minutes > 0) parts.Add(value.Minutes + (shortNames ? " мин" : " минут"));
        if (withSeconds && value.Seconds > 0) parts.Add(value.Seconds + (shortNames ? " с" : " секунд"));
        return parts.Count == 0 ? (shortNames ? "0 с" : "0 секунд") : string.Join(" ", parts);
    }
}
