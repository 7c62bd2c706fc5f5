using System.Data;
using Allabex.Core.DomainObjects.MetaData;

namespace Allabex.Svod.Utils.Structures
{
    /// <summary>
    /// The names of the key columns of the Svod entities (saved forms, forms, tasks, data bases) as the
    /// lists of the data base name them, and the setting up of a filled table after the visual schema
    /// of its entity.
    /// </summary>
    public static class SvodEntityUtils
    {
        public const string LINK_SAVED_FORM = "LINK_SAVED_FORM";

        /// <summary>The column of a created report's result text (the protocol of the creation of reports reads it).</summary>
        public const string SAVED_FORM_OTCHET = "SAVED_FORM_OTCHET";

        public const string LINK_FORM = "LINK_FORM";

        public const string LINK_TASK = "LINK_TASK";

        public const string LINK_DATABASE = "LINK_DATABASE";

        /// <summary>
        /// Sets up the columns of <paramref name="table"/> after the headers of <paramref name="entity"/>:
        /// each column a header names gets the header's title as its caption.
        /// </summary>
        public static void ConfigureTableByEntity(VisualSchema entity, DataTable table)
        {
            if (entity == null || table == null)
                return;
            foreach (var descriptor in entity.GetDescriptors())
            {
                if (descriptor is Allabex.Core.DomainObjects.MetaData.ListHeader coreHeader && coreHeader.Column != null)
                {
                    foreach (var column in coreHeader.Column)
                        SetCaption(table, column.Field, column.Title);
                }
                else if (descriptor is Dictionary.ListHeader header && header.Column != null)
                {
                    foreach (var column in header.Column)
                        SetCaption(table, column.Field, column.Title);
                }
            }
        }

        private static void SetCaption(DataTable table, string field, string title)
        {
            if (field != null && table.Columns.Contains(field))
                table.Columns[field].Caption = title;
        }
    }
}
