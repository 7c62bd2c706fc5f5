using System;

namespace Allabex.Core.DomainObjects.ReportManager
{
    /// <summary>
    /// Where the documents of a report task go in the file archive: the catalog, the kind of the card
    /// and its title.
    /// </summary>
    [Serializable]
    public class FileArchiveParameters
    {
        public string Catalog { get; set; }

        public string CardType { get; set; }

        public string Title { get; set; }
    }
}
