using System;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;
using Allabex.Utilities;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Import
{
    /// <summary>
    /// One run of the import of saved reports: its key (<see cref="Guid"/>, new for each analysis),
    /// whether the imported reports are checked against their control sums and their totals
    /// calculated, and what happens to reports that already exist.
    /// </summary>
    public class SavedFormImportIdentifier : IOutcomeIdentifier, ICloneable
    {
        public ShortGuid Guid { get; set; }

        public bool CheckKS { get; set; }

        public bool CalculateResults { get; set; }

        public ReportImportAddMode AddMode { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
