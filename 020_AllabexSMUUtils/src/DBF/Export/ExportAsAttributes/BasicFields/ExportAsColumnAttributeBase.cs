/*
 * Holds the column name for single-column export attributes; the subclasses shown here read
 * ColumnName inside GetWriter, so a name set through the setter affects writers built afterwards.
 */
using Allabex.SMU.Utils.DBF.Export.Writers;

namespace Allabex.SMU.Utils.DBF.Export.ExportAsAttributes.BasicFields
{
    public abstract class ExportAsColumnAttributeBase : ExportToDBFAttributeBase
    {
        private string _columnName;

        public ExportAsColumnAttributeBase(string columnName)
        {
            _columnName = columnName;
        }

        public string ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }

        public abstract override IWriter GetWriter();
    }
}
