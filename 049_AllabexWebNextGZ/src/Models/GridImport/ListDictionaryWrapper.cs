/*
 * Provides the same row-access interfaces over a list of dictionaries. Each dictionary is one row
 * keyed by column name.
 */
using System.Collections;
using System.Collections.Generic;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    public class ListDictionaryWrapper : IExportData, IImportData
    {
        private readonly List<Dictionary<string, object>> _data;

        public ListDictionaryWrapper(List<Dictionary<string, object>> data)
        {
            _data = data;
        }

        public IEnumerator Enumerator => _data.GetEnumerator();

        public object GetValueInRow(object row, string columnName)
        {
            var r = (Dictionary<string, object>)row;
            // Throws KeyNotFoundException if the row lacks the column.
            return r[columnName];
        }

        public object CreateNewRow()
        {
            // The new row is not part of the list until AddRow adds it to the list passed to the
            // constructor.
            return new Dictionary<string, object>();
        }

        public void SetValueInRow(object row, string columnName, object value)
        {
            var r = (Dictionary<string, object>)row;
            // Adds the column to the row, or overwrites it if it is already there.
            r[columnName] = value;
        }

        public void AddRow(object row)
        {
            var r = (Dictionary<string, object>)row;
            _data.Add(r);
        }
    }
}
