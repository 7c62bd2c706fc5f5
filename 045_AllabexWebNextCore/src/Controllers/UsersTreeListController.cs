/*
 * Returns one branch of the users-and-groups tree as JSON. GetData reads the branch for the
 * requested node through the inherited ListProvider. The tree proxy turns the resulting DataSet
 * into navigation nodes, and UsersTreeList.GetTree reshapes them. Any failure, including an empty
 * result, is caught and returned as a JSON object with res false.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;
using Allabex.Core.Tree;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.List;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Controllers
{
    public class UsersTreeListController : TreeListController
    {
        /// <summary>
        /// Used only by BuildTreeFromDataSet; it is separate from the list-tree proxy handed to the
        /// base class.
        /// </summary>
        private readonly IProxy<UsersGroupsTreeAdapter> m_usersGroupsTreeProxy;

        public UsersTreeListController(ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider, ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor, IProxy<ListTreeAdapter> listTreeProxy, IProxy<UsersGroupsTreeAdapter> usersGroupsTreeProxy) :
            base(listProvider, loggerFactory, userSessionAccessor, listTreeProxy)
        {
            m_usersGroupsTreeProxy = usersGroupsTreeProxy;
        }

        [HttpPost("~/[controller]/GetData")]
        public new async Task<object> GetData([FromBody] TreeDataRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid) return ModelStateError();
            var loadingNodeId = requestDto.linkSelf;
            // "0" and null both mean the root. For example, linkSelf "0" becomes null, and
            // GetBranch receives a null int?. A non-numeric id makes int.Parse throw, and the
            // catch below handles it.
            if (loadingNodeId == "0") loadingNodeId = null;
            try
            {
                var outcome = await ListProvider.GetBranch(requestDto.cache, loadingNodeId is null ? default(int?) : int.Parse(loadingNodeId), cancellationToken);

                // A missing DataSet or one with no tables raises SoftException, which the catch
                // turns into the error response.
                if (outcome?.Data == null || outcome.Data.Tables.Count == 0)
                {
                    throw new SoftException(LocalizableResources.UsersTreeListController_GetData_Просмотр_в_виде_дерева_недоступен);
                }

                var extTree = await BuildTreeFromDataSet(outcome.Data, loadingNodeId);

                // Newtonsoft serializes the tree, and the string is returned as a ContentResult
                // instead of going through Json().
                var content = JsonConvert.SerializeObject(extTree);

                return new ContentResult { Content = content };
            }
            catch (System.Exception ex)
            {
                // The value from CreateAndLogError is placed in success, paired with res false.
                return Json(new { success = await CreateAndLogError(ex, "Ошибка выполнения операции", ""), res = false });
            }
        }

        private async Task<List<UsersGroupsTreeNode>> BuildTreeFromDataSet(DataSet ds, string linkSelf)
        {
            var identifier = new UsersGroupsIdentifier();
            // The tree build starts at level 0 with the requested linkSelf, and it receives
            // CancellationToken.None instead of the request's token.
            var resultOutcome = await m_usersGroupsTreeProxy.ExecuteAsync(a => a.BuildNavigationTreeOutcomeAsync(CreateCommandArguments(), identifier, ds, 0, linkSelf, CancellationToken.None));

            List<UsersGroupsTreeNode> usersTree = null;
            // usersTree is assigned inside the callback and returned after it.
            resultOutcome.Tree.Nodes.DoThanDispose(directChildrenNodes =>
            {
                usersTree = UsersTreeList.GetTree(directChildrenNodes, true);
            });

            return usersTree;
        }
    }
}
