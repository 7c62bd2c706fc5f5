using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.Identifiers;
using Allabex.Meta.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Meta.Views;

namespace Allabex.Meta.Views.Objects
{
    /// <summary>
    /// What a document form is built from and edits: the document's data (Outcome), its form schema, its
    /// settings, the data source it came from and the view that shows it.
    /// </summary>
    public class DocumentEditOutcomeInfo : IOutcomeInfo
    {
        public IOutcomeIdentifier OutcomeIdentifier { get; set; }

        public IRelationalOutcome Outcome { get; set; }

        object IOutcomeInfo.Outcome
        {
            get { return Outcome; }
            set { Outcome = (IRelationalOutcome)value; }
        }

        public DataSource DataSource { get; set; }

        public DocumentSchemaOutcome2 DocumentSchema { get; set; }

        public Core.DomainObjects.DocumentSettingsOutcome DocumentSettings { get; set; }

        public IDocumentView View { get; set; }

        public string ObjectCode { get; set; }

        /// <summary>The document is new and not saved yet.</summary>
        public bool IsDocumentDraft { get; set; }

        /// <summary>
        /// Length limit of the column of the document's table (MaxLength of the data column); 0 when the
        /// table or column is not in the data or has no limit.
        /// </summary>
        public static int GetFieldLength(DocumentEditOutcomeInfo outcomeInfo, string tableName, ControlSchema2 schema, string columnName)
        {
            if (outcomeInfo == null || outcomeInfo.Outcome == null || outcomeInfo.Outcome.Data == null
                || string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(columnName))
                return 0;
            var table = outcomeInfo.Outcome.Data.Tables[tableName];
            if (table == null || !table.Columns.Contains(columnName))
                return 0;
            return Math.Max(table.Columns[columnName].MaxLength, 0);
        }

        /// <summary>The document's data has changes not accepted yet.</summary>
        public bool HasChanges
        {
            get { return Outcome != null && Outcome.Data != null && Outcome.Data.HasChanges(); }
        }

        /// <summary>Accepts the changes of the document's data (its rows become unchanged).</summary>
        public void AcceptChanges()
        {
            if (Outcome != null && Outcome.Data != null)
                Outcome.Data.AcceptChanges();
        }

        /// <summary>The document a grid of the form points at (its active row).</summary>
        public DocumentLink ActiveLink { get; set; }

        /// <summary>The documents of the rows checked in a grid of the form.</summary>
        public System.Collections.Generic.List<DocumentLink> CheckedLinks { get; set; }

        /// <summary>The schemas of the form's controls (those of the document schema).</summary>
        public ControlSchemasDictionary ControlSchemas
        {
            get { return DocumentSchema != null ? DocumentSchema.ControlSchemas : null; }
        }
    }
}
