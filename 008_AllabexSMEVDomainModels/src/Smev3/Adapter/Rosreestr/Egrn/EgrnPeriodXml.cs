/*
 * Builds a typed EGRN period object from cell values read at position 0, 0 of a DataSet. GetPeriod
 * chooses one date column, or a pair of interval columns, from the requested PeriodType. It
 * converts the cell to DateTime? and stores the result in the Period property. When any needed
 * value is missing, it records a message in a protocol created from the caller's protocol and
 * returns null instead of a period. Two private helpers handle the rest: one carries the shared
 * PeriodType onto a version-specific enum by number, and the other records an error and returns
 * null.
 */
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions.Data;
using System.Data;
using Allabex.SMEV.Utils.Extensions;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequestEGRN;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Период
/// </summary>
public abstract class EgrnPeriodXml<TBasePeriod, TPeriodType, TInterval>
    where TBasePeriod : ITBasePeriod<TPeriodType>
    where TPeriodType : struct
    where TInterval : ITInterval, new()
{
    /// <summary>
    /// Получить объект периода
    /// </summary>
    public TPeriod GetPeriod<TPeriod>(
        Protocol parentProtocol,
        DataSet data,
        PeriodType? periodType,
        string dateColumn,
        string dateEndColumn,
        string dateStartColumn,
        string dateBeginIntervalColumn,
        string dateEndIntervalColumn)
        where TPeriod : class, TBasePeriod
    {
        // Every error from this call is added to the Errors of this protocol, which is labelled
        // "Период". Callers must check for a null result, because every missing value ends with
        // null rather than a partly filled period.
        var periodProtocol = new Protocol(parentProtocol, "Период");
        if (!periodType.HasValue)
        {
            // Without a type there is no column to choose, so the method stops before creating a
            // period instance.
            return EgrnPeriodXml<TBasePeriod, TPeriodType, TInterval>.AddPeriodError<TPeriod>(protocol: periodProtocol, error: "Не указан тип периода");
        }

        var period = EgrnAdapter.CreateInstance<TPeriod>();
        // The shared PeriodType is carried over by its numeric value, so both enums must keep
        // matching numbers. For example, a member numbered 2 in PeriodType becomes whatever member
        // of TPeriodType is numbered 2.
        period.PeriodType = EgrnPeriodXml<TBasePeriod, TPeriodType, TInterval>.GetPeriodType((int)periodType.Value);
        if (periodType.HasValue)
        {
            switch (periodType.Value)
            {
                // на дату
                case PeriodType.AtDate:
                    {
                        // Each single-date case reads a different column: AtDate uses dateColumn,
                        // Current uses dateEndColumn and Specified uses dateStartColumn.
                        var periodDate = data.GetCellValue(0, 0, dateColumn).To<System.DateTime?>();
                        // An empty cell, or one that To cannot turn into a date, gives null here.
                        // For example, AtDate with no value in dateColumn records "Не указана
                        // дата" and returns null, and the period created above is dropped.
                        if (!periodDate.HasValue)
                        {
                            return EgrnPeriodXml<TBasePeriod, TPeriodType, TInterval>.AddPeriodError<TPeriod>(protocol: periodProtocol, error: "Не указана дата");
                        }

                        period.Period = periodDate;
                    }

                    break;
                // на текущую
                case PeriodType.Current:
                    {
                        var periodDate = data.GetCellValue(0, 0, dateEndColumn).To<System.DateTime?>();
                        if (!periodDate.HasValue)
                        {
                            return EgrnPeriodXml<TBasePeriod, TPeriodType, TInterval>.AddPeriodError<TPeriod>(protocol: periodProtocol, error: "Не указана дата");
                        }

                        period.Period = periodDate;
                    }

                    break;
                // на указанную дату
                case PeriodType.Specified:
                    {
                        var periodDate = data.GetCellValue(0, 0, dateStartColumn).To<System.DateTime?>();
                        if (!periodDate.HasValue)
                        {
                            return EgrnPeriodXml<TBasePeriod, TPeriodType, TInterval>.AddPeriodError<TPeriod>(protocol: periodProtocol, error: "Не указана дата");
                        }

                        period.Period = periodDate;
                    }

                    break;
                // на период
                case PeriodType.Period:
                    // Both ends of an interval are required and are checked in order. When both
                    // are missing, only the start error "Не указана дата начала" is recorded.
                    var beginIntervalString = data.GetCellValue(0, 0, dateBeginIntervalColumn);
                    var beginInterval = beginIntervalString.To<System.DateTime?>();
                    if (!beginInterval.HasValue)
                    {
                        return EgrnPeriodXml<TBasePeriod, TPeriodType, TInterval>.AddPeriodError<TPeriod>(protocol: periodProtocol, error: "Не указана дата начала");
                    }

                    var endIntervalString = data.GetCellValue(0, 0, dateEndIntervalColumn);
                    var endInterval = endIntervalString.To<System.DateTime?>();
                    if (!endInterval.HasValue)
                    {
                        return EgrnPeriodXml<TBasePeriod, TPeriodType, TInterval>.AddPeriodError<TPeriod>(protocol: periodProtocol, error: "Не указана дата конца");
                    }

                    // TInterval is created through its parameterless constructor, which the new()
                    // constraint guarantees. The same Period property receives either a single
                    // date or this interval, depending on the case.
                    var interval = new TInterval()
                    {
                        DateStart = beginInterval.Value,
                        DateEnd = endInterval.Value,
                    };

                    period.Period = interval;
                    break;

                // Any PeriodType value outside the four handled members, such as a number cast
                // into the enum, ends here with an error and a null result.
                default:
                    return EgrnPeriodXml<TBasePeriod, TPeriodType, TInterval>.AddPeriodError<TPeriod>(protocol: periodProtocol, error: "Некорректный тип периода");
            }
        }

        return period;
    }

    private static TPeriodType GetPeriodType(int value)
    {
        // Going through object lets the generic cast compile. Unboxing succeeds only when
        // TPeriodType is int or an enum whose underlying type is int; otherwise it throws
        // InvalidCastException.
        return (TPeriodType)(object)value;
    }

    private static T AddPeriodError<T>(Protocol protocol, string error)
        where T : class
    {
        // Returning default(T), which is null under the class constraint, lets each failure point
        // in GetPeriod record its message and exit in one statement.
        protocol.Errors.Add(error);
        return default(T);
    }
}
