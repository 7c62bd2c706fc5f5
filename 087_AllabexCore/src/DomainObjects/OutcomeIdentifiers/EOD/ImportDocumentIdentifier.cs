using System;
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD
{
    /// <summary>
    /// An import of documents into an object by an exchange protocol.
    /// </summary>
    [Serializable]
    public class ImportDocumentIdentifier : IOutcomeIdentifier
    {
        public ImportDocumentIdentifier()
        {
        }

        public ImportDocumentIdentifier(string objectCode, string protocolCode, string executingMacro, string documentModelKey, DocumentIdentifier documentIdentifier,
            bool directImport, bool importServer, bool replaceExisting, bool checkOnly, bool deleteFiles, SerializableStringDictionary parameters, string link)
        {
            ObjectCode = objectCode;
            ProtocolCode = protocolCode;
            ExecutingMacro = executingMacro;
            DocumentModelKey = documentModelKey;
            DocumentIdentifier = documentIdentifier;
            DirectImport = directImport;
            ImportServer = importServer;
            ReplaceExisting = replaceExisting;
            CheckOnly = checkOnly;
            DeleteFiles = deleteFiles;
            Parameters = parameters;
            Link = link;
        }

        public string ObjectCode { get; set; }

        public string ProtocolCode { get; set; }

        /// <summary>
        /// Macro the import runs within; empty for none.
        /// </summary>
        public string ExecutingMacro { get; set; }

        public string DocumentModelKey { get; set; }

        /// <summary>
        /// The document the import is started from.
        /// </summary>
        public DocumentIdentifier DocumentIdentifier { get; set; }

        /// <summary>
        /// The documents are written straight to the object, with no protocol of the import kept.
        /// </summary>
        public bool DirectImport { get; set; }

        /// <summary>
        /// The files are in the exchange folder of the server rather than uploaded by the user.
        /// </summary>
        public bool ImportServer { get; set; }

        /// <summary>
        /// A document already in the object is replaced; otherwise it is left and reported.
        /// </summary>
        public bool ReplaceExisting { get; set; }

        /// <summary>
        /// The files are only checked, nothing is written.
        /// </summary>
        public bool CheckOnly { get; set; }

        /// <summary>
        /// The files are deleted once imported.
        /// </summary>
        public bool DeleteFiles { get; set; }

        public SerializableStringDictionary Parameters { get; set; }

        /// <summary>
        /// Key of the message to import (text of a link).
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// Links of the documents (or addresses of the service) the import takes its files from.
        /// </summary>
        public List<string> Links { get; set; }

        public List<string> Values { get; set; }
    }
}
