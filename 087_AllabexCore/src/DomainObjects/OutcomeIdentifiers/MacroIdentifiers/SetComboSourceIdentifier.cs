using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers.MacroIdentifiers
{
    /// <summary>
    /// An action (macro) that sets the source of a combo box of a document: the document's object, the
    /// combo's field, the mode of the action and the value the source depends on.
    /// </summary>
    [Serializable]
    public class SetComboSourceIdentifier : IOutcomeIdentifier
    {
        /// <summary>
        /// Code of the document's object.
        /// </summary>
        public string DocCode { get; set; }

        /// <summary>
        /// Field (column) of the document the combo box shows.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Mode (code) of the action.
        /// </summary>
        public string Mode { get; set; }

        /// <summary>
        /// Value the source depends on (of another field of the document); null when none.
        /// </summary>
        public string Value { get; set; }
    }
}
