using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.Items;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Export
{
    /// <summary>
    /// A batch export of the saved reports of the period <see cref="Period"/>.
    /// </summary>
    public class SavedFormBatchExportIdentifier : IOutcomeIdentifier
    {
        public Period Period { get; set; }
    }
}
