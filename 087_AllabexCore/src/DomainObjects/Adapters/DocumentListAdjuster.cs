using System;
using System.Linq;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// How the records of a document list are matched: by the close code, and by the unique close
    /// code when the list has one; both in the one spelling of the cache tables' columns (ColumnNameFixer).
    /// </summary>
    [Serializable]
    public class DocumentListAdjuster : IDataAdjuster
    {
        public DocumentListAdjuster(string closeCode, string closeCodeUnique)
        {
            CloseCode = closeCode.FixColumnNameCase();
            CloseCodeUnique = closeCodeUnique.FixColumnNameCase();
        }

        public string CloseCode { get; set; }

        public string CloseCodeUnique { get; set; }

        /// <summary>
        /// Link of the list's object, when the list's loader knows it; null else.
        /// </summary>
        public int? ObjectLink { get; set; }

        /// <summary>
        /// The unique close code when there is one, otherwise the close code.
        /// </summary>
        public string MergingCode => string.IsNullOrEmpty(CloseCodeUnique) ? CloseCode : CloseCodeUnique;

        /// <summary>
        /// The close code and, when there is one, the unique close code.
        /// </summary>
        public string[] KeyColumns => new[] { CloseCode, CloseCodeUnique }.Where(c => !string.IsNullOrEmpty(c)).ToArray();
    }
}
