using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Report.ReportCalculations
{
    /// <summary>
    /// The model of the protocol of the check of the control sums between saved forms: the list of the records of its entity,
    /// the tree of the groups of rules and the protocols of the groups loaded so far.
    /// </summary>
    public class SavedFormMDKSProtocolModel : BaseDictionaryModel
    {
        public SavedFormMDKSProtocolModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            Protocols = new Dictionary<int, string>();
        }

        /// <summary>The protocols of the groups of rules already loaded, by the link of the group.</summary>
        public Dictionary<int, string> Protocols { get; private set; }

        /// <summary>The tree of the groups of rules (code_mdks_group, name_mdks_group).</summary>
        public DataTable Tree { get; set; }
    }
}
