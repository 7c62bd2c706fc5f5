using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.CheckSums
{
    /// <summary>
    /// The model of the selection of control-sum rules of a form: the rules inside the document of the form of its
    /// identifier (the rules the form designer copies), from which the picker gives back LINK_RULE.
    /// </summary>
    public class CheckSumsSelectModel : BaseModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;
        private DataTable m_rules;

        public CheckSumsSelectModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The rules of the form (LINK_RULE, LINK_FORM, CODE, NAME, RULE; dbo.check_sums_get, read once).</summary>
        public DataTable Rules
        {
            get
            {
                if (m_rules == null)
                    m_rules = m_loadDataProxy.GetDataSetAsync(DataSource, new LoadDataIdentifier
                    {
                        StoredProcedure = "dbo.check_sums_get",
                        StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "v_link_form", ((CheckSumsSelectIdentifier)Identifier).LinkForm } },
                        StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_entity_id", "CHECK_SUMS_DOCUMENT_INSIDE" } }
                    }).GetAwaiter().GetResult().Tables[0];
                return m_rules;
            }
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
