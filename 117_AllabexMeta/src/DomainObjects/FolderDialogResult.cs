using System;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// What a folder chooser gave: whether the user confirmed, and the chosen folder.
    /// </summary>
    [Serializable]
    public class FolderDialogResult
    {
        public bool DialogResult { get; set; }

        public string SelectedPath { get; set; }
    }
}
