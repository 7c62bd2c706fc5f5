using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// What loading a document list gives back.
    /// </summary>
    [Serializable]
    public class DocumentListOutcome : Allabex.Core.Data.DataSchema.SchemableRelationalOutcome
    {
        public DocumentListOutcome()
        {
        }

        /// <summary>
        /// An outcome with the counts of the sample; the data and schemas are not taken over.
        /// </summary>
        public DocumentListOutcome(DocumentListOutcome sample)
        {
            if (sample == null)
                return;
            AllRowsCount = sample.AllRowsCount;
            RestrictedRowCount = sample.RestrictedRowCount;
        }

        /// <summary>
        /// How many rows the list holds before the user's restrictions are applied.
        /// </summary>
        public int RestrictedRowCount { get; set; }
    }
}
