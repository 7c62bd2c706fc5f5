using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList
{
    /// <summary>
    /// The identifier of the report navigation: one navigation per mode.
    /// </summary>
    public class ReportNavigationIdentifier : IOutcomeIdentifier
    {
        public ReportNavigationMode Mode { get; set; }

        public override bool Equals(object obj)
        {
            return obj is ReportNavigationIdentifier other && other.Mode == Mode;
        }

        public override int GetHashCode()
        {
            return Mode.GetHashCode();
        }
    }
}
