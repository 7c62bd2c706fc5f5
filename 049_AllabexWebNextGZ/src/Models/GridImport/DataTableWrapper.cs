/*
 * Lets export and import code read and write a DataTable through row-access interfaces. Rows are
 * passed around as plain objects and cast back to DataRow in each method.
 */
using System.Collections;
using System.Data;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    public class DataTableWrapper : IExportData, IImportData
    {
        private readonly DataTable _dt;

        public DataTableWrapper(DataTable dt)
        {
            _dt = dt;
        }

        public IEnumerator Enumerator => _dt.Rows.GetEnumerator();

        public object GetValueInRow(object row, string columnName)
        {
            var r = (DataRow)row;
            return r[columnName];
        }

        /// <summary>
        /// The new row has the table's columns but is not in Rows until AddRow is called with it.
        /// </summary>
        public object CreateNewRow()
        {
            return _dt.NewRow();
        }

        public void SetValueInRow(object row, string columnName, object value)
        {
            var r = (DataRow)row;
            r[columnName] = value;
        }

        public void AddRow(object row)
        {
            var r = (DataRow)row;
            _dt.Rows.Add(r);
        }
    }
}
