using System;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Names a dictionary to list: the object code, and the setting (property code) and user it is
    /// opened for.
    /// </summary>
    [Serializable]
    public class DictionaryIdentifier : DocumentListIdentifier
    {
        public DictionaryIdentifier()
        {
        }

        public DictionaryIdentifier(string objectCode) : base(objectCode)
        {
        }

        /// <summary>
        /// Code of the property (setting) the dictionary is opened to choose a value for.
        /// </summary>
        public string PropCode { get; set; }

        /// <summary>
        /// Code of the schema the dictionary is shown by (for example "SELECT": for a choice).
        /// </summary>
        public string OutcomeSchemaID { get; set; }

        /// <summary>
        /// User the dictionary is opened for; 0 for the common one.
        /// </summary>
        public int User { get; set; }

        /// <summary>
        /// The dictionary's records are kept per user in the list cache (else once for all users).
        /// </summary>
        public bool IsUserCached { get; set; }
    }
}
