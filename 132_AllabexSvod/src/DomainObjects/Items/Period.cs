namespace Allabex.Svod.DomainObjects.Items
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
    }
}
