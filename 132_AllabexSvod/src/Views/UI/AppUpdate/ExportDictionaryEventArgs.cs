/*
 * Options of a dictionary export: what to export, handling of rows missing from the target, and
 * the source type.
 */
using System;

namespace Allabex.Svod.Views.UI.AppUpdate
{
    /// <summary>
    /// Data of the view's export dictionary request.
    /// </summary>
    public class ExportDictionaryEventArgs : EventArgs
    {
        public bool ExportOnlyStructure { get; set; }

        public bool ExportWithSettings { get; set; }

        public bool DelNotExistsRow { get; set; }

        public bool CloseNotExistsDictionRow { get; set; }

        /// <summary>
        /// Non-nullable, so it is default(DateTime) unless set, whatever CloseNotExistsDictionRow
        /// holds.
        /// </summary>
        public DateTime CloseDate { get; set; }

        public Allabex.Svod.Utils.Enums.DataSourceTypeEOD SourceType { get; set; }
    }
}
