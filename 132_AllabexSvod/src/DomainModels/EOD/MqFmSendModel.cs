using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the list of the sendings of financial monitoring through the message queue: the records of its entity.
    /// </summary>
    public class MqFmSendModel : BaseDictionaryModel
    {
        public MqFmSendModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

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
