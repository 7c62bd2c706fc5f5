using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels.Documents
{
    /// <summary>
    /// Drafts of documents of the model's data source: copies documents to drafts
    /// (dbo.draft_copy_document).
    /// </summary>
    public class DraftDocumentModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public DraftDocumentModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// Copies each document of the object, given as its link and the link of the draft to copy it
        /// to (null for a new draft), to its draft. The result tells of each copy on a line and carries
        /// the drafts' links as its data; the second value is the link of the last draft.
        /// </summary>
        public async Task<(HtmlResult result, string nextLink)> BatchCopyDocumentToDraftAsync(string objectCode, string[][] links, CancellationToken cancellationToken = default)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var drafts = new List<string>();
            var body = new StringBuilder();
            foreach (var link in links)
            {
                var table = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.draft_copy_document", cancellationToken,
                    dbAccess.CreateParameter("cObjCode", objectCode), dbAccess.CreateParameter("cLink", link[0]),
                    dbAccess.CreateParameter("cDraftLink", link.Length > 1 ? link[1] : null)).ConfigureAwait(false);
                var draft = table.Rows[0]["link"].ToString();
                drafts.Add(draft);
                body.Append("<p>").Append(WebUtility.HtmlEncode($"Документ {link[0]} скопирован в черновик {draft}")).Append("</p>");
            }
            return (new HtmlResult(body.ToString(), drafts), drafts.Count == 0 ? null : drafts[drafts.Count - 1]);
        }
    }
}
