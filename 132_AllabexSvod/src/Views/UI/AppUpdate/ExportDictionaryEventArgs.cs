using System;

namespace Allabex.Svod.Views.UI.AppUpdate
{
    /// <summary>
    /// Data of the view's export dictionary request.
    /// </summary>
    public class ExportDictionaryEventArgs : EventArgs
    {
        public object ExportOnlyStructure { get; set; }

        public object ExportWithSettings { get; set; }

        public object DelNotExistsRow { get; set; }

        public object CloseNotExistsDictionRow { get; set; }

        public DateTime CloseDate { get; set; }

        public object SourceType { get; set; }
    }
}
