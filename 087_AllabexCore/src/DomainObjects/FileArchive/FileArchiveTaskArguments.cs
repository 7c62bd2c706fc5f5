using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.FileArchive
{
    /// <summary>
    /// What a task making cards of the file archive works on: the kind of the cards, the title of
    /// the task, the cards and the links of the documents they come from.
    /// </summary>
    [Serializable]
    public class FileArchiveTaskArguments
    {
        public string CardType { get; set; }

        public string Title { get; set; }

        public List<EcardInstance> Ecards { get; set; } = new List<EcardInstance>();

        public List<string> DocLinkList { get; set; } = new List<string>();
    }
}
