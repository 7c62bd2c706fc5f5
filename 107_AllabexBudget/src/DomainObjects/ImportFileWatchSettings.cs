using System;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// Settings of the server task that imports the files put in a watched folder: the mask of the files
    /// and whether they are imported by a description file.
    /// </summary>
    [Serializable]
    public class ImportFileWatchSettings
    {
        public bool ImportByDescriptionFile { get; set; }

        public string FileMask { get; set; }
    }
}
