using System;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// How a document is opened for editing: the code of the document form, whether access is checked,
    /// and whether it is opened as a template and in which mode.
    /// </summary>
    [Serializable]
    public class DocumentEditFilterData
    {
        /// <summary>
        /// Code of the document the record is edited in.
        /// </summary>
        public string DocCode { get; set; }

        /// <summary>
        /// Skip the check of the user's access to the record.
        /// </summary>
        public bool NoCheckAccess { get; set; }

        /// <summary>
        /// The record is opened as a template.
        /// </summary>
        public bool IsTemplate { get; set; }

        /// <summary>
        /// Mode of opening (for example "copy").
        /// </summary>
        public string CMode { get; set; }

        /// <summary>
        /// Parameters passed to the object's procedures by name (e.g. "@dispense_variant").
        /// </summary>
        public Allabex.Core.Collections.SerializableStringDictionary ObjectParameters { get; set; }

        /// <summary>
        /// Id of the editing session the saved record belongs to.
        /// </summary>
        public Guid Rid { get; set; }
    }
}
