/*
 * Serves tree views of cached document lists. LoadFullTree makes sure a list cache exists,
 * creating one when the request carries no cache id. It then reads the cached rows, builds a
 * navigation tree from them through the tree proxy, and returns the root nodes with the list
 * settings and row count. GetData reads one branch of an existing cache for a parent row and
 * returns that branch's nodes. It turns any failure into an unsuccessful result instead of
 * throwing.
 */
using System.Data;
using System.Linq.Expressions;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;
using Allabex.Core.Tree;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.WebNext.Core.List;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    public class TreeListController : ListBaseController<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>
    {
        /// <summary>
        /// Both actions build their trees through this proxy, passing the list data as a DataSet.
        /// </summary>
        private readonly IProxy<ListTreeAdapter> m_listTreeProxy;

        public TreeListController(ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider,
            ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, IProxy<ListTreeAdapter> listTreeProxy) : base(listProvider, loggerFactory, userSessionAccessor)
        {
            m_listTreeProxy = listTreeProxy;
        }

        /// <summary>
        /// Открыть полное дерево
        /// </summary>
        public async Task<object> LoadFullTree([FromBody] ListInitRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // With no cache id, the list is initialised first and the new id is written back into
            // the request, so the data read below uses that cache.
            if (string.IsNullOrEmpty(requestDto.cache))
            {
                var initData = await InitListInner(requestDto, cancellationToken);
                // If initialisation yields no cache id, the request is rejected instead of reading
                // from an empty key.
                if (string.IsNullOrEmpty(initData.Value?.idCache))
                {
                    throw new BadHttpRequestException(LocalizableResources.TreeListController_LoadFullTree_Ошибка_получения_данных);
                }

                requestDto.cache = initData.Value.idCache;
            }

            var resultSet = await ListProvider.GetData(requestDto.cache, 0, -1, cancellationToken);
            var ds = resultSet.Data;

            var identifier = requestDto.identifier;
            // The using declaration disposes the tree outcome when the method exits; only the
            // converted node list outlives it.
            using var tree = await m_listTreeProxy.ExecuteAsync(a => a.BuildNavigationTreeOutcomeAsync(CreateCommandArguments(), identifier, ds, 0, null, cancellationToken), cancellationToken);
            List<object> treeItems = null;
            // treeItems is set inside the callback, so it stays null if the callback is never
            // invoked.
            tree.Tree.DirectChildren.Nodes.DoThanDispose(directChildrenNodes =>
            {
                treeItems = TreeList.GetTree(directChildrenNodes, false);
            });

            //загружаем параметры списка
            var parameters = await ListProvider.GetSettingsAsync(identifier.ObjectCode, cancellationToken);

            // The count stays 0 when there is no dataset or it has no tables, and only the first
            // table's rows are counted.
            var count = 0;
            if (ds?.Tables != null && ds.Tables.Count > 0)
            {
                count = ds.Tables[0].Rows.Count;
            }

            return new
            {
                root = treeItems,
                settings = parameters,
                recordsCount= count
            };
        }

        public async Task<ActionResult<DocumentTreeLoadResultDto>> GetData([FromBody] TreeRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            // Traced: "0" gives linkSelf null and rowNum null; "15" gives linkSelf "15" and rowNum
            // 15; "abc" keeps linkSelf "abc" but gives rowNum null.
            string linkSelf = object.Equals(requestDto.linkSelf, "0") ? null : requestDto.linkSelf;
            int? rowNum = object.Equals(linkSelf, "0") ? null : int.TryParse(linkSelf, out int row) ? row : null;

            try
            {
                var outcome = await ListProvider.GetBranch(requestDto.cache, rowNum, cancellationToken);

                // A missing or table-less branch raises a SoftException, which the catch below
                // turns into a failed result.
                if (outcome?.Data == null || outcome.Data.Tables.Count == 0)
                {
                    throw new SoftException(LocalizableResources.TreeListController_GetData_Просмотр_в_виде_дерева_недоступен);
                }

                // Unlike LoadFullTree, the identifier is assembled here from the individual
                // request fields.
                var identifier = new DocumentListIdentifier
                {
                    RelKey = requestDto.rkey,
                    RelUp = requestDto.rup,
                    Pattern = requestDto.pattern,
                    LeafImageColumnName = requestDto.imageColName,
                    ShownColumnName = requestDto.shownColumnName
                };

                using var tree =
                    await m_listTreeProxy.ExecuteAsync(a => a.BuildNavigationTreeOutcomeAsync(CreateCommandArguments(), identifier, outcome.Data, 0, linkSelf, cancellationToken), cancellationToken);

                List<object> extTree = null;
                tree.Tree.DirectChildren.Nodes.DoThanDispose(directChildrenNodes =>
                {
                    extTree = TreeList.GetTree(directChildrenNodes, true);
                });

                return new DocumentTreeLoadResultDto { success = true, rows = extTree };
            }
            catch (Exception exc)
            {
                // Any exception, including cancellation, is logged and returned as success = false
                // with error info instead of being propagated.
                return new DocumentTreeLoadResultDto { success = false, errorInfo = await CreateAndLogError(exc, "Ошибка выполнения операции", "") };
            }
        }
    }
}
