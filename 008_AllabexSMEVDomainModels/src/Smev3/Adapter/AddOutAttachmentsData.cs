using System.Collections.Generic;
using Allabex.SMEV.DomainObjects;
using Allabex.Utilities;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter
{
    /// <summary>
    /// Per-file data for adding attachments to an outgoing message, built on the shared SMEV data
    /// base type.
    /// </summary>
    internal class AddOutAttachmentsData : BaseSmevData
    {
        /// <summary>
        /// Данные файлов
        /// </summary>
        public List<AddOutAttachFile> Files { get; set; }
    }

    /// <summary>
    /// A file flagged NotFound keeps its path, so one missing file stays listed.
    /// </summary>
    internal class AddOutAttachFile
    {
        /// <summary>
        /// Путь к файлу
        /// </summary>
        public string FilePath { get; set; }
        /// <summary>
        /// Признак "Не найден"
        /// </summary>
        public bool NotFound { get; set; }
    }
}
