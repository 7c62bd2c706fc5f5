using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainModels.Planner
{
    /// <summary>
    /// The model of the choice of the attributes of the reports not yet created: the row of the
    /// attributes being edited (the records of its entity).
    /// </summary>
    public class NotCreatedReportsAttributesSelectModel : BaseDictionaryModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        private FormAttributesManager m_attributesManager;

        public NotCreatedReportsAttributesSelectModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The manager of the attributes the row holds (the attributes' dictionary, dbo.report_svod_attributes_get; read once).</summary>
        public FormAttributesManager AttributesManager
        {
            get
            {
                if (m_attributesManager == null)
                    m_attributesManager = new FormAttributesManager(m_loadDataProxy.GetDataTableAsync(DictionaryDataSource,
                        new LoadDataIdentifier { StoredProcedure = "dbo.report_svod_attributes_get" }).GetAwaiter().GetResult());
                return m_attributesManager;
            }
        }
    }
}
