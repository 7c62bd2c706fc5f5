/*
 * Handles admin actions on the user list: printing, locking, change logs, import, export, restore,
 * ARM assignment, object access and the user-group tree. The class attribute requires a session
 * with "IsGeneralAdmin". Actions with a request body check ModelState first and return before any
 * adapter call when it is invalid. Each action builds command arguments and runs an adapter method
 * through an IProxy's ExecuteAsync, passing the cancellation token both to the adapter call and to
 * the proxy. User operations go through the base UsersListAdapter proxy, and access, ARM and
 * group-tree actions use the separately injected proxies and adapters.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Tree;
using Allabex.DbClient;
using Allabex.Utilities;
using Allabex.Webservice.Client.Authorization;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Allabex.Core.Configuration;
using ListLinksRequestDto = Allabex.Core.WebNext.Dto.Request.ListLinksRequestDto;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// контроллер для AdminUserList
    /// </summary>
    [UserSessionIsAuthorized(new[] { "IsGeneralAdmin" })]
    public class AdminUserListController : BaseController<UsersListAdapter>
    {
        // ARM proxy, used by SaveArms to bind one ARM to several users.
        private readonly IProxy<ArmsAdapter> m_armsProxy;

        // Authorization service client, used by ImportUsers to pull users into the configured
        // database.
        private readonly IAuthorizationServiceClient m_authorizationServiceHelper;

        // Object-access proxy, shared by GetUserAccess (to load options) and SaveUserAccess (to
        // save changes).
        private readonly IProxy<ObjAccessAdapter> m_objAccessProxy;

        // Settings proxy that loads the access tree data set for GetUserAccess.
        private readonly IProxy<BaseObjSettingsAdapter> m_baseObjSettingsProxy;

        // Users-groups proxy, which loads the raw groups outcome that GetUserGroupsTree turns into
        // a tree.
        private readonly IProxy<UsersGroupsAdapter> m_usersGroupsProxy;

        // Called directly rather than through a proxy, and turns loaded group data into a
        // navigation tree.
        private readonly UsersGroupsTreeAdapter m_usersGroupsTreeAdapter;

        // Per-user object access proxy, asked by GetUserGroupsTree whether a toolbar applies to an
        // object.
        private readonly IProxy<UserObjAccessAdapter> m_userObjAccessProxy;

        // The adapter proxy, logger factory and session accessor go to the base controller, and
        // the other dependencies are kept in fields for the actions below.
        public AdminUserListController(
            IProxy<UsersListAdapter> adapterProxy,
            AuthorizationManagerAdapter authorizationManagerAdapter,
            IAuthorizationServiceClient authorizationServiceHelper,
            IProxy<ObjAccessAdapter> objAccessProxy,
            UsersGroupsTreeAdapter usersGroupsTreeAdapter,
            IProxy<UserObjAccessAdapter> userObjAccessProxy,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor,
            IProxy<ArmsAdapter> armsProxy,
            IProxy<BaseObjSettingsAdapter> baseObjSettingsProxy, 
            IProxy<UsersGroupsAdapter> usersGroupsProxy)
            : base(adapterProxy, loggerFactory, userSessionAccessor)
        {
            m_authorizationServiceHelper = authorizationServiceHelper;
            m_objAccessProxy = objAccessProxy;
            m_usersGroupsTreeAdapter = usersGroupsTreeAdapter;
            m_userObjAccessProxy = userObjAccessProxy;
            m_armsProxy = armsProxy;
            m_baseObjSettingsProxy = baseObjSettingsProxy;
            m_usersGroupsProxy = usersGroupsProxy;
        }

        /// <summary>
        /// печатает карточку пользователя по id в html.
        /// </summary>
        /// <param name="requst">Запрос.</param>
        /// <param name="cancellationToken">Токен.</param>
        public async Task<ActionResult<HtmlResult>> PrintUsers([FromBody] LinkRequstDto requst, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Arguments are built from the current user session; the link and mode travel as
            // separate parameters of PrintUserAsync.
            var arguments = CoreManager.CreateCommandArguments(UserSession);

            // The adapter's HtmlResult is returned unchanged as the action result.
            var res = await AdapterProxy
                .ExecuteAsync(adapter => adapter.PrintUserAsync(arguments, requst.link, requst.mode, cancellationToken), cancellationToken);
            return res;
        }

        /// <summary>
        /// блокировка пользователей.
        /// </summary>
        /// <param name="request">Запрос.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public async Task<object> UserLocks([FromBody] UserLocksRequestDto request, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Both stay null when request.method matches none of the four cases below.
            string mode = null, adapter = null;
            object result = null;
            // Maps a method name to a mode and a target, for example "UnlockLogin" gives mode
            // "reset" and target "login", and "LockUser" gives "set" and "user".
            switch (request.method)
            {
                case "LockUser":
                    mode = "set";
                    adapter = "user";
                    break;
                case "UnlockUser":
                    mode = "reset";
                    adapter = "user";
                    break;
                case "LockLogin":
                    mode = "set";
                    adapter = "login";
                    break;
                case "UnlockLogin":
                    mode = "reset";
                    adapter = "login";
                    break;
            }

            // When no method matched, adapter is null, neither case runs, and the action returns
            // null.
            switch (adapter)
            {
                case "user":
                    // The user branch puts "S" before the mode in the arguments, and the login
                    // branch passes only the links and the mode.
                    var arg = CreateCommandArguments(request.links, "S", mode);
                    result = await AdapterProxy.ExecuteAsync(
                        a => a.LockUsersAsync(arg, cancellationToken), cancellationToken);
                    break;
                case "login":
                    // Reuses arg from the "user" case, because a variable declared in a switch
                    // section is in scope for the whole switch block; it is assigned here before
                    // use.
                    arg = CreateCommandArguments(request.links, mode);
                    result = await AdapterProxy.ExecuteAsync(
                        a => a.LockLoginsAsync(arg, cancellationToken), cancellationToken);
                    break;
            }

            return result;
        }

        /// <summary>
        /// лог изменений.
        /// </summary>
        /// <param name="requst">Запрос.</param>
        /// <param name="cancellationToken">Токен.</param>
        public async Task<object> GetUserLog([FromBody] LinkRequstDto requst, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Arguments carry no request values; the link is handed to GetUserLogAsync directly.
            var arguments = CreateCommandArguments();

            return await AdapterProxy
                .ExecuteAsync(adapter => adapter.GetUserLogAsync(arguments, requst.link, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// загружает пользователей из сервиса авторизации.
        /// </summary>
        /// <param name="cancellationToken">Токен.</param>
        public async Task<object> ImportUsers(CancellationToken cancellationToken)
        {
            // Credentials come from the session's connection settings, and the data source, server
            // and database come from the platform configuration.
            var connectionSettings = UserSession.ConnectionSettings;
            var conf = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            // Outside authorization-service mode nothing is imported, and the client gets success
            // = false with an explanatory message instead of an error status.
            if (!IsAuthService())
            {
                return new
                {
                    info = "Режим доступен только при работе через cервис авторизации!",
                    success = false
                };
            }

            // Failures from the import are not caught here, so success = true below is returned
            // only after the call completes.
            await this.m_authorizationServiceHelper.ImportUsersAsync(
                connectionSettings.UserName,
                connectionSettings.Password,
                conf.DataSourceType,
                conf.Server,
                conf.DataBase,
                cancellationToken);

            return new
            {
                success = true
            };
        }

        /// <summary>
        /// экспорт пользователей.
        /// </summary>
        /// <param name="request">Запрос.</param>
        /// <param name="cancellationToken">Токен.</param>
        public async Task<object> ExportUsers([FromBody] ExportUserRequestDto request, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Links, export mode and code are packed into one argument set in that order.
            var arguments = CreateCommandArguments(request.links, request.mode, request.code);
            // Only the Message of the adapter result reaches the client, and the rest of the
            // result is dropped.
            return (await AdapterProxy
                    .ExecuteAsync(adapter => adapter.ExportUsersAsync(arguments, cancellationToken), cancellationToken))
                .Message;
        }
        
        /// <summary>
        /// восстанавливает пользователей.
        /// </summary>
        /// <param name="request">Запрос.</param>
        /// <param name="cancellationToken">Токен.</param>
        public async Task<object> RestoreUsers([FromBody] ListLinksRequestDto request, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Only the list of links is passed; the adapter decides how each is restored.
            var arguments = CreateCommandArguments(request.links);
            return await AdapterProxy
                .ExecuteAsync(adapter => adapter.RestoreUsersAsync(arguments, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Сохраняет настройки арма для пользователя.
        /// </summary>
        /// <param name="request">Запрос.</param>
        /// <param name="cancellationToken">Токен.</param>
        public async Task<object> SaveArms([FromBody] SaveArmsRequestDto request, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Arguments are created without request values, and the ARM link and user links go to
            // SetArmAsync as separate parameters.
            var saved = await m_armsProxy.ExecuteAsync(
                adapter => adapter.SetArmAsync(
                    CreateCommandArguments(),
                    request.armLink,
                    request.userLinks,
                    cancellationToken), cancellationToken);

            return saved;
        }

        /// <summary>
        /// Получает доступ пользователя.
        /// </summary>
        /// <param name="requestDto">Запрос из фронт-энда.</param>
        /// <param name="cancellationToken">Токен.</param>
        public async Task<ActionResult<UserAccessDto>> GetUserAccess([FromBody] BaseObjSettingsIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // The request's identifier is changed in place, so a null ObjCode becomes an empty
            // string before the settings load uses it.
            var identifier = requestDto.identifier;
            if (identifier.ObjCode == null) identifier.ObjCode = "";

            // Overrides whatever mode the client sent, so loads always use SnapshotHeadTail.
            identifier.Mode = SettingMode.SnapshotHeadTail;
            
            // One argument set serves both adapter calls below.
            var args = this.CreateCommandArguments();

            // Options and tree data are loaded one after the other, not in parallel.
            var options = await m_objAccessProxy.ExecuteAsync(
                adapter => adapter.GetOptionsAsync(args, cancellationToken), cancellationToken);

            var treeAccessRaw = await m_baseObjSettingsProxy.ExecuteAsync(
                adapter => adapter.LoadDataSetAsync(args, identifier, cancellationToken), cancellationToken);

            // The changed identifier, with its normalized ObjCode and forced mode, is echoed back
            // to the client alongside the data.
            return new UserAccessDto()
            {
                outcome = new CustomUserAccessOutcomeDto()
                {
                    treesData = treeAccessRaw,
                    options = options,
                },

                identifier = identifier,
            };
        }

        /// <summary>
        /// Сохраняет доступ пользователя.
        /// </summary>
        /// <param name="request">Запрос.</param>
        /// <param name="cancellationToken">Токен.</param>
        public async Task<ActionResult<ISaveResult>> SaveUserAccess([FromBody] SaveUserAccesRequestDto request, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // The changed data and the uid form the arguments for SaveChangesAsync.
            var arguments = CreateCommandArguments(request.data, request.uid);
            var res = await m_objAccessProxy.ExecuteAsync(adapter => adapter.SaveChangesAsync(arguments, cancellationToken), cancellationToken);
            // The save result is wrapped with Json instead of being returned as ISaveResult
            // directly.
            return this.Json(res);
        }

        /// <summary>
        /// Получает данные дерева пользователя.
        /// </summary>
        /// <param name="request">Запрос.</param>
        /// <param name="cancellationToken">Токен.</param>
        public async Task<ActionResult<GetUserGroupsTreeResponseDto>> GetUserGroupsTree([FromBody] ObjectCodeModeRequestDto request, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var targetObj = request.objCode;
            var mode = request.mode;
            // A null or empty mode defaults to UsersGroupsMode.Tree; otherwise the string is
            // converted to the enum, so "Tree" and an empty string give the same identifier.
            var identifier = new UsersGroupsIdentifier(
                string.IsNullOrEmpty(mode) ? UsersGroupsMode.Tree : EnumUtils.ConvertToEnum<UsersGroupsMode>(mode));
            var args = this.CreateCommandArguments();

            var result = await m_usersGroupsProxy.ExecuteAsync(
                adapter => adapter.LoadOutcomeAsync(args, identifier, cancellationToken), cancellationToken);

            // The loaded data, together with the same arguments and identifier, feeds the
            // navigation tree builder.
            var resTrees = result.Data;

            //возможно рекурсивно перемещается запись"Все группы". это не ошибка.)
            var treeAccess = await this.m_usersGroupsTreeAdapter.BuildNavigationTreeOutcomeAsync(
                args, identifier, resTrees, 0, null, cancellationToken);

            // Assigned only inside the callback below, so it stays null if the callback never
            // runs.
            List<TreeNavigation.WebAccessNode> treeGroups = null;

            // Only the root's direct children are passed to TreeNavigation.GetTree to produce the
            // web node list.
            treeAccess.Tree.DirectChildren.Nodes.DoThanDispose(inodes =>
            {
                treeGroups = TreeNavigation.GetTree(inodes);
            });

            // Stays null when no objCode was sent, and the toolbar check is then skipped.
            string hasToolbar = null;

            if (!string.IsNullOrEmpty(targetObj))
            {
                var args2 = this.CreateCommandArguments(targetObj);
                var res = await this.m_userObjAccessProxy.ExecuteAsync(
                    adapter => adapter.HasToolbarAsync(args2, cancellationToken), cancellationToken);
                // A positive Result gives "all", and zero or a negative value gives "access"; for
                // example, Result 2 gives "all".
                hasToolbar = res.Result > 0 ? "all" : "access";
            }

            // Both fields may be null: treeGroups if the callback did not run, and hasToolbar if
            // no object code was given.
            return new GetUserGroupsTreeResponseDto
            {
                treeGroups = treeGroups,
                hasToolbar = hasToolbar
            };

        }
    }
}
