using System;
using System.Collections.Generic;
using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// What the signatures (certificates) of a document are looked up by: the database, the object
    /// and its documents, and the settings of the document that tell how its stamp is put.
    /// </summary>
    [Serializable]
    public class ResportSignParam
    {
        public ResportSignParam()
        {
        }

        public ResportSignParam(DataSource dataSource, string objCode = null, List<string> links = null, bool isSigned = false)
        {
            DataSource = dataSource;
            ObjCode = objCode;
            Links = links;
            IsSigned = isSigned;
        }

        public DataSource DataSource { get; set; }

        public string ObjCode { get; set; }

        /// <summary>
        /// The document, when one is asked for.
        /// </summary>
        public string Link { get; set; }

        public List<string> Links { get; set; }

        /// <summary>
        /// Whether only signed documents are asked for.
        /// </summary>
        public bool IsSigned { get; set; }

        public string DocCode { get; set; }

        /// <summary>
        /// Object whose settings tell how the stamp is put; DocCode when empty.
        /// </summary>
        public string DocNastrCode { get; set; }

        /// <summary>
        /// Setting (property) of that object that tells how the stamp is put.
        /// </summary>
        public string NastrCode { get; set; }
    }
}
