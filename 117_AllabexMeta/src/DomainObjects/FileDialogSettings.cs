using System;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// How a file chooser opens: the starting folder and file, the filter, the default extension and its
    /// title.
    /// </summary>
    [Serializable]
    public class FileDialogSettings
    {
        public string DefaultExt { get; set; }

        public string FileName { get; set; }

        public string Filter { get; set; }

        public string InitialDirectory { get; set; }

        public string Title { get; set; }
    }
}
