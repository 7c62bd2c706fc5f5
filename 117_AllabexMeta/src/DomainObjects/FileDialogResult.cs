using System;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// What a file chooser gave: whether the user confirmed, and the chosen file(s).
    /// </summary>
    [Serializable]
    public class FileDialogResult
    {
        public bool DialogResult { get; set; }

        public string FileName { get; set; }

        public string[] FileNames { get; set; }
    }
}
