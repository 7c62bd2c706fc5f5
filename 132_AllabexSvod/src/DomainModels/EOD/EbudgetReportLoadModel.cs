using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the list of the organisations and budgets whose reports are loaded from the
    /// Electronic Budget: the records of its entity.
    /// </summary>
    public class EbudgetReportLoadModel : BaseDictionaryModel
    {
        public EbudgetReportLoadModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The records read (the data set of the list).</summary>
        public DataSet DataSet => LocalDbOutcome?.Data;

        /// <summary>A new record added to the list (null: no list read).</summary>
        public DataRow CreateNewRecord()
        {
            if (Data == null)
                return null;
            var row = Data.NewRow();
            Data.Rows.Add(row);
            return row;
        }
    }
}
