using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList
{
    /// <summary>
    /// The identifier of the comparison of the tables of two reports: the two reports compared.
    /// </summary>
    public class CompareTablesIdentifier : IOutcomeIdentifier
    {
        /// <summary>The first report compared.</summary>
        public ISavedFormInfo SavedFormInfoFirst { get; set; }

        /// <summary>The second report compared.</summary>
        public ISavedFormInfo SavedFormInfoSecond { get; set; }
    }
}
