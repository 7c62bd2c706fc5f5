using System;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// How a folder chooser opens: its description, the starting folder and whether a new folder can be
    /// made.
    /// </summary>
    [Serializable]
    public class FolderDialogSettings
    {
        public string Description { get; set; }

        public string SelectedPath { get; set; }

        public bool ShowNewFolderButton { get; set; }
    }
}
