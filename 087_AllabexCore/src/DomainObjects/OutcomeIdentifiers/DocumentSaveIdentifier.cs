using System;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// A document sent to be checked and saved: the record, its data (<see cref="DocumentEditIdentifier.DocumentEditOutcome"/>)
    /// and how the save runs.
    /// </summary>
    [Serializable]
    public class DocumentSaveIdentifier : DocumentEditIdentifier
    {
        public DocumentSaveIdentifier()
        {
        }

        public DocumentSaveIdentifier(string objectCode, string link) : base(objectCode, link)
        {
        }

        /// <summary>
        /// Run every script of the document on save, not only the saving ones.
        /// </summary>
        public bool UseAllScripts { get; set; }

        /// <summary>
        /// The save finishes the document (the last step of saving).
        /// </summary>
        public bool ToFinalize { get; set; }

        /// <summary>
        /// The tables of the saved document; read from the object's settings when not given.
        /// </summary>
        public ObjectAliases Aliases { get; set; }
    }
}
