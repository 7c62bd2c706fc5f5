/*
 * Builds the users-and-groups navigation tree for the current session and returns it as JSON.
 * GetUsersTree takes the display mode from the request or, if none is given, from a user setting.
 * It loads the users through the adapter proxy and, for non-admin sessions, removes system
 * accounts with FilterSysAccounts. It then passes the same identifier and the filtered data to the
 * tree proxy, so the tree is built only from the rows left after filtering.
 */
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Tree;
using Allabex.DbClient;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers;


public class UsersGroupsController : BaseController<UsersGroupsAdapter> {
    private readonly IProxy<UsersGroupsTreeAdapter> m_usersGroupsTreeProxy;
    private readonly IProxy<SettingsAdapter> m_settingsProxy;

    public UsersGroupsController( 
		IProxy<SettingsAdapter> settingsProxy,
		IProxy<UsersGroupsAdapter> adapterProxy,
		ILoggerFactory loggerFactory,
		IUserSessionAccessor userSessionAccessor,
		IProxy<UsersGroupsTreeAdapter> usersGroupsTreeProxy
    ) : base(adapterProxy, loggerFactory, userSessionAccessor) {
		m_settingsProxy = settingsProxy;
		m_usersGroupsTreeProxy = usersGroupsTreeProxy;
    }


    public async Task<IActionResult> GetUsersTree(
        [FromBody] ObjectCodeModeRequestDto requestDto,
        CancellationToken cancellationToken
    ) {
        if(!ModelState.IsValid)
            return ModelStateError();
        UsersGroupsMode mode;
        var accessMode = requestDto.mode;
        // If the text does not match a UsersGroupsMode name (case-insensitive), TryParse sets mode
        // to the enum's default value and the request still proceeds.
        if(!string.IsNullOrEmpty(accessMode))
            Enum.TryParse(accessMode, true, out mode);
        else {
            var nastrPMAddress = await UsersSettings.GetValueAsync(UserSession, m_settingsProxy, "NASTR_PM_ADDRESS", "NASTR_PM_ADDRESS_TYPE", cancellationToken).ConfigureAwait(false);
            // The setting is read as '#'-separated parts, and only the first part picks the mode:
            // "2#x" gives UsersOnlineGroupCollapsed, while "1#x" or "#x" gives
            // UsersGroupCollapsed.
            var ret = nastrPMAddress.Split('#');
            mode = !string.IsNullOrEmpty(ret[0]) && !ret[0].Equals("1") ? UsersGroupsMode.UsersOnlineGroupCollapsed : UsersGroupsMode.UsersGroupCollapsed;
        }

        var session = UserSession;
        var identifier = new UsersGroupsIdentifier {
            Mode = mode,
            UserId = session.Id,
            ObjectCode = requestDto.objCode,
            HighlightOnlineUsers = true,
            DoNotShowDisabledUsers = true
        };

        var args = CreateCommandArguments();
        // получение пользователей
        var res = await AdapterProxy.ExecuteAsync(a => a.LoadOutcomeAsync(args, identifier, cancellationToken), cancellationToken);
        // Only the first table is filtered, and this has to happen before the tree call below,
        // because that call receives res.Data.
        if(!session.IsAdmin && res.Data.Tables.Count > 0)
            FilterSysAccounts(res.Data.Tables[0]);

        // получение группы пользователей
        var nodesRes = await m_usersGroupsTreeProxy.ExecuteAsync(a => a.BuildNavigationTreeOutcomeAsync(CreateCommandArguments(),
            identifier,
            res.Data,
            0,
            null,
            cancellationToken), cancellationToken);
		List<TreeNavigation.WebAccessNode> treeGroups = null;
		// treeGroups is assigned inside the DoThanDispose callback, so it is only read after that
		// call returns.
		nodesRes.Tree.DirectChildren.Nodes.DoThanDispose(inodes => treeGroups = TreeNavigation.GetTree(inodes));
		return Json(new Dto.Response.OkResponseDto<List<TreeNavigation.WebAccessNode>>(treeGroups));
    }

    /// <summary>
    /// удаляет из выборки системные учетные записи
    /// </summary>
    private void FilterSysAccounts(System.Data.DataTable table) {
        // If the table has no USER_TYPE column, it is left unchanged.
        if(!table.Columns.Contains("USER_TYPE")) return;
        // Matching rows are collected first and removed after the loop, because removing rows
        // while enumerating table.Rows would invalidate the enumerator.
        var sysAccounts = new List<System.Data.DataRow>();
        foreach(System.Data.DataRow row in table.Rows) {
            var ut = row["USER_TYPE"].ToString();
            int iut;
            // A USER_TYPE that is not an integer, such as an empty string from a DB null, is
            // treated as UserTypes value 0.
            switch((UserTypes)(ut != null && int.TryParse(ut, out iut) ? iut : 0)) {
                case UserTypes.Administrator:
                case UserTypes.SysNeOracle:
                case UserTypes.SysNeOle:
                    sysAccounts.Add(row);
                    break;
            }
        }
        if(sysAccounts.Count > 0) {
            foreach(var row in sysAccounts) {
                table.Rows.Remove(row);
            }
        }
    }
}
