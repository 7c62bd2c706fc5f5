/*
 * Names the twelve months numbered from 1, so values match DateTime.Month directly.
 */
namespace Allabex.WorkScheduler.Enums
{
    public enum MonthsEnum
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December

    }
}
