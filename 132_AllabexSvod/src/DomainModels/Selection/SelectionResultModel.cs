using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Selection;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Selection
{
    /// <summary>
    /// The result of a saved selection (<see cref="SelectionResultIdentifier"/>): the rows the
    /// selection gives when it is run (dbo.get_selection_result); nothing of its own to save.
    /// </summary>
    public class SelectionResultModel : BaseModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public SelectionResultModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The identifier the result was opened with.</summary>
        public SelectionResultIdentifier OutcomeIdentifier => (SelectionResultIdentifier)Identifier;

        /// <summary>The rows of the result (after <see cref="BuildAsync"/>).</summary>
        public DataTable Data { get; private set; }

        /// <summary>Runs the selection of the identifier.</summary>
        public async Task BuildAsync(CancellationToken cancellationToken = default)
        {
            Data = await m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.get_selection_result",
                StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?> { { "link_select", OutcomeIdentifier.SelectionLink } }
            }, cancellationToken, true).ConfigureAwait(false);
        }

        /// <summary>Runs the selection of the identifier (the caller waits).</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            BuildAsync().GetAwaiter().GetResult();
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
