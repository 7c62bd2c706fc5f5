/*
 * Loads the user's main menu tree through a proxied adapter call and passes the caller's last
 * modification time, so the backend can report the menu as unchanged. If it has changed, the child
 * nodes are converted into web navigation nodes and then disposed. The returned DTO carries the
 * tree, the not-modified flag and the modification time from the backend.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Tree;

namespace Allabex.WebNext.Core.Models
{
    public static class MainMenuModel
    {
        public static async Task<MainMenuDto> GetMainMenu(DateTime? modificationTime, UserSession userSession, IProxy<MainMenuAdapter> mainMenuProxy, CancellationToken cancellationToken)
        {
            // In system-administrator-only mode an empty DTO is returned and the backend is never
            // called.
            if (WebApplicationContext.Current.SysAdminOnly)
                return new MainMenuDto();

            var identifier = new MainMenuIdentifier("smart");

            var args = new CommandArguments(userSession.DataSource)
            {
                NeedVerification = true,
                ModificationTime = modificationTime ?? DateTime.MinValue
            };

            List<TreeNavigation.WebAccessNode> mainMenuNodes = null;
            var outcome = await mainMenuProxy.ExecuteAsync(adapter => adapter.LoadOutcomeAsync(args, identifier, cancellationToken), cancellationToken);

            // When the outcome is not modified, no nodes are read, so Tree stays null in the
            // returned DTO.
            if (!outcome.IsNotModified)
                outcome.Tree.DirectChildren.Nodes.DoThanDispose(childrenNodes => mainMenuNodes = TreeNavigation.GetTree(childrenNodes));

            return new MainMenuDto { Tree = mainMenuNodes, IsNotModified = outcome.IsNotModified, ModificationTime = outcome.ModificationTime };
        }
    }
}
