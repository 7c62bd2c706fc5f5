using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using Allabex.Core.DomainObjects.Settings;

namespace Allabex.Svod.Utils.Structures.Dictionary
{
    /// <summary>
    /// Description of an entity a screen shows as a list: its visual schema (the list's columns and the
    /// settings of the grid), as XML.
    /// </summary>
    public class SvodEntity
    {
        public string VisualSchema { get; set; }

        /// <summary>The title of the entity.</summary>
        public string Title { get; set; }

        /// <summary>The column of the record's code (its key when the table has none).</summary>
        public string CloseCode { get; set; }

        /// <summary>The time stamp of the entity's description.</summary>
        public string TimeStamp { get; set; }

        /// <summary>Whether the records are read in batches into the local database.</summary>
        public bool LoadByLocalDb { get; set; }

        /// <summary>Whether opening the list shows a progress bar.</summary>
        public bool SupportProgressBar { get; set; }

        /// <summary>Whether the user may edit the entity's records (else it opens to view).</summary>
        public bool CheckDictionPermisssion { get; set; }

        /// <summary>
        /// The toolbar of the entity's list (its buttons under the root, each with its command code and caption), as the
        /// host that shows the list builds it; empty until the host fills it.
        /// </summary>
        [XmlIgnore]
        public Allabex.Core.Tree.INode<Allabex.Core.DomainObjects.Nodes.ToolbarNode> ToolbarsManager { get; } =
            Allabex.Core.Tree.NodeTree<Allabex.Core.DomainObjects.Nodes.ToolbarNode>.Provider.NewTree().Root;

        /// <summary>
        /// The empty data set the entity's records are saved in; the entity's save schema (its tables and
        /// columns) is shown nowhere, so it is not made.
        /// </summary>
        public System.Data.DataSet CreateSaveDataSet()
        {
            throw new System.NotSupportedException("Схема сохранения записей сущности не известна.");
        }

        /// <summary>
        /// The visual schema of a list with the columns of <paramref name="listHeader"/> shown in a grid
        /// with <paramref name="gridSettings"/>.
        /// </summary>
        public static string GetVisualSchema(ListHeader listHeader, GridSettings gridSettings)
        {
            var schema = new XElement("VisualSchema");
            foreach (object part in new object[] { listHeader, gridSettings })
            {
                if (part == null)
                {
                    continue;
                }
                using (var writer = new StringWriter())
                {
                    new XmlSerializer(part.GetType()).Serialize(writer, part);
                    schema.Add(XElement.Parse(writer.ToString()));
                }
            }
            return schema.ToString(SaveOptions.DisableFormatting);
        }
    }
}
