using System;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// A reporting period: its type (the period types of the task, as the data base stores them), its
    /// number within the year and the year. A period without a type stands for all the periods of the
    /// year when <see cref="AllPeriods"/> is set.
    /// </summary>
    [Serializable]
    public class Period
    {
        public Period()
        {
        }

        public Period(int type, int number, int year)
        {
            Type = type;
            Number = number;
            Year = year;
        }

        /// <summary>Type of the period (null: not set).</summary>
        public int? Type { get; set; }

        /// <summary>Number of the period within the year (null: not set).</summary>
        public int? Number { get; set; }

        public int Year { get; set; }

        /// <summary>The period stands for all the periods of the year.</summary>
        public bool AllPeriods { get; set; }

        /// <summary>Type of the period, 0 when not set.</summary>
        public int SafeType => Type ?? 0;

        /// <summary>Number of the period, 0 when not set.</summary>
        public int SafeNumber => Number ?? 0;

        /// <summary>The last day of the period (as <see cref="Allabex.Core.Utils.DateUtils.GetPeriodEnd"/> gives it).</summary>
        public DateTime EndDate => Allabex.Core.Utils.DateUtils.GetPeriodEnd(SafeType, SafeNumber, Year);

        /// <summary>The given periods without repeats (the same year, type, number and "all periods" mark), in their order; null stays null.</summary>
        public static List<Period> GetDistinctPeriods(IEnumerable<Period> periods)
        {
            if (periods == null)
                return null;
            var result = new List<Period>();
            foreach (var period in periods)
            {
                if (period != null && !result.Any(p => p.Year == period.Year && p.Type == period.Type && p.Number == period.Number && p.AllPeriods == period.AllPeriods))
                    result.Add(period);
            }
            return result;
        }
    }
}
