using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule
{
    /// <summary>
    /// The submission calendar of a year and period type: the general one (no organisation) or
    /// that of the organisation <see cref="OrganizationLink"/> (named <see cref="OrganizationName"/>).
    /// </summary>
    public class ScheduleIdentifier : IOutcomeIdentifier
    {
        public int Year { get; set; }

        public int PeriodType { get; set; }

        public int? OrganizationLink { get; set; }

        public string OrganizationName { get; set; }
    }
}
