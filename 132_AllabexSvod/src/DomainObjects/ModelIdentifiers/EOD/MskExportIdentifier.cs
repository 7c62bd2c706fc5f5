using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD
{
    /// <summary>
    /// An export of the consolidated reports: what it does (<see cref="Mode"/>), the date of the
    /// reports it takes (null: as the mode has it), and, for a scheduled job, the job's name and
    /// schedule (for its protocol).
    /// </summary>
    public class MskExportIdentifier : IOutcomeIdentifier
    {
        public MskExportIdentifier(MskExportMode mode, DateTime? dateFilter)
        {
            Mode = mode;
            DateFilter = dateFilter;
        }

        public MskExportMode Mode { get; }

        public DateTime? DateFilter { get; }

        /// <summary>Year of the reports exported (null: any).</summary>
        public int? Year { get; set; }

        /// <summary>Period of the reports exported (null: any).</summary>
        public byte? Period { get; set; }

        /// <summary>Organisations whose reports are exported (null: all).</summary>
        public List<int> Organizations { get; set; }

        public string TaskName { get; set; }

        public string Schedule { get; set; }
    }
}
