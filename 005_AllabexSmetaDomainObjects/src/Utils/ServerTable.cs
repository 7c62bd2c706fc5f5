/*
 * Per-table options read by AdapterUtils.GetServerTable. One says whether a DEL flag column is
 * added (yes unless turned off), and the other lists columns to drop first (none by default). Both
 * are XML-ignored and are set only through the constructors.
 */
using System.Xml.Serialization;

namespace Allabex.Smeta.DomainObjects.Utils
{
    public class ServerTable
    {
        [XmlIgnore]
        public bool HasDelColumn { get; private set; }
        [XmlIgnore]
        public string[] ColumnsToDelete { get; private set; }

        public ServerTable()
        {
            this.HasDelColumn = true;
            this.ColumnsToDelete = null;
        }

        public ServerTable(bool hasDelColumn) : this()
        {
            HasDelColumn = hasDelColumn;
        }

        public ServerTable(string[] columnsToDelete, bool hasDelColumn) : this(hasDelColumn)
        {
            ColumnsToDelete = columnsToDelete;
        }
    }
}
