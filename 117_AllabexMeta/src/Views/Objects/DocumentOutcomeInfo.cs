using System;
using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.Identifiers;
using Allabex.Meta.DomainObjects;

namespace Allabex.Meta.Views.Objects
{
    /// <summary>
    /// What a document view (a list of documents, a document's images ...) shows: its data (Outcome), the
    /// document's schema and settings, the object code, the view, and the documents the user points at
    /// (the active one and the checked ones).
    /// </summary>
    /// <remarks>A viewable outcome info: its data, identifier, data source and view are the base's.</remarks>
    public class DocumentOutcomeInfo : Core.Views.Objects.BaseDocumentOutcomeInfo
    {
        public string ObjectCode { get; set; }

        public DocumentSchemaOutcome2 DocumentSchema { get; set; }

        public Core.DomainObjects.DocumentSettingsOutcome DocumentSettings { get; set; }

        public new IDocumentView View
        {
            get { return base.View as IDocumentView; }
            set { base.View = value; }
        }

        /// <summary>The document of the active row.</summary>
        public DocumentLink ActiveLink { get; set; }

        /// <summary>The documents of the checked rows.</summary>
        public List<DocumentLink> CheckedLinks { get; set; }
    }
}
