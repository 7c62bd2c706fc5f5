using System;
using System.Data;
using System.Linq;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.CalculateOptions
{
    /// <summary>
    /// The model of the address book of the calculation options: the records of its entity.
    /// </summary>
    public class CalculateAddrBookModel : BaseDictionaryModel
    {
        public CalculateAddrBookModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The record whose key (the table's key, else its "link" column) is <paramref name="key"/> (null: none).</summary>
        public DataRow FindDataRow(string key)
        {
            if (Data == null || key == null)
                return null;
            var keyColumn = Data.PrimaryKey.Length == 1 ? Data.PrimaryKey[0].ColumnName : Data.Columns.Contains("link") ? "link" : null;
            if (keyColumn == null)
                return null;
            return Data.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && string.Equals(Convert.ToString(r[keyColumn]), key));
        }
    }
}
