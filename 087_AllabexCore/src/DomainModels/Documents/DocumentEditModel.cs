using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels.Documents
{
    /// <summary>
    /// A record of an object opened for editing ("EDIT"): loads the document (its tables) of the
    /// identifier the model was resolved for from the model's data source.
    /// </summary>
    public class DocumentEditModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public DocumentEditModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// Loads the document of the identifier (null: of the model's own identifier); the loaded
        /// document becomes the model's outcome.
        /// </summary>
        public async Task<DocumentEditOutcome> GetDataAsync(DocumentEditIdentifier identifier = null, CancellationToken ct = default)
        {
            identifier ??= (DocumentEditIdentifier)Identifier;
            var context = new AdapterContext(DataSource, m_dbAccessProvider);
            var adapter = new DocumentEditAdapter(context, new DocumentSettingsAdapter(context));
            var outcome = await adapter.LoadOutcomeAsync(identifier, ct).ConfigureAwait(false);
            Outcome = outcome;
            return outcome;
        }

        /// <summary>
        /// Saves the loaded document (the model's outcome) through the save function of its object;
        /// with no identifier given, the record of the model's own identifier. The result carries
        /// the link of the saved record.
        /// </summary>
        public async Task<HtmlResult> SaveDocumentAsync(DocumentSaveIdentifier identifier = null, CancellationToken ct = default)
        {
            if (identifier == null)
            {
                var editIdentifier = (DocumentEditIdentifier)Identifier;
                identifier = new DocumentSaveIdentifier(editIdentifier.ObjectCode, editIdentifier.Link) { FilterData = editIdentifier.FilterData };
            }
            identifier.DocumentEditOutcome ??= (DocumentEditOutcome)Outcome;
            var context = new AdapterContext(DataSource, m_dbAccessProvider);
            return await new SaveDocumentAdapter(context).SaveDocumentAsync(identifier, ct).ConfigureAwait(false);
        }
    }
}
