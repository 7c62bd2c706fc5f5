/*
 * Initializes the admin users-and-groups dictionary list. The requested mode decides which rows
 * the stored procedure returns, and admin-type modes first require the caller to be a general
 * admin. Init then builds a fixed DictionaryIdentifier aimed at dbo.admin_users_groups and passes
 * the request's checked rows, filters and sort to the inherited ListProvider.
 */
using System.Collections.Generic;
using Allabex.Core.Common.Application;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Dictionary;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Exceptions;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.Extensions.Logging;
using Allabex.WebNext.Core.List;

namespace Allabex.WebNext.Core.Controllers
{
    public class UsersListController : ListDictController
    {
        /// <summary>
        /// These are the modes that list administrator groups. Any of them triggers
        /// CheckIsGeneralAdmin in Init, and every other mode skips that check.
        /// </summary>
        readonly List<UsersGroupsMode> m_adminAccessModes = new List<UsersGroupsMode>()
        {
            UsersGroupsMode.GEN_ADMINS,
            UsersGroupsMode.CLIENT_ADMINS,
            UsersGroupsMode.GROUP_ADMINS,
            UsersGroupsMode.REPORT_ADMINS,
            UsersGroupsMode.PROCESS_ADMINS,
            UsersGroupsMode.DOCSTORAGE_ADMINS,
            UsersGroupsMode.CHANGES_HISTORY_ADMINS
        };

        public UsersListController(ListProvider<DictionaryAdapter, DictionaryIdentifier, DocumentListOutcome> listProvider, IUserSessionAccessor userSessionAccessor, ILoggerFactory loggerFactory,
            ModelProvider<GetDictionaryFromServiceModel> getDictionaryFromServiceModelProvider) : base(listProvider, userSessionAccessor, loggerFactory, getDictionaryFromServiceModelProvider)
        {
        }

        [HttpPost("Init")]
        public new async Task<ActionResult<ListResult>> Init([FromBody] UserGroupsListInitRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid) return ModelStateError();
            var identifier = requestDto.identifier;

            var mode = identifier.Mode;
            // Only the side effect of the call matters here; nothing is read from its result.
            if (m_adminAccessModes.Contains(mode))
                UserSession.CheckIsGeneralAdmin();

            var sPInputParams = new SerializableStringDictionary();
            // The mode goes to the procedure as its enum name, e.g. UsersGroupsMode.GEN_ADMINS
            // becomes "GEN_ADMINS", and the user id is fixed at 0.
            sPInputParams.Add("@cMode", mode.ToString());
            sPInputParams.Add("@nUserId", 0);

            // The identifier is built on the server, not taken from the request. The client picks
            // only the mode, while the procedure, its parameters and the column names stay fixed.
            var listIdentifier = new DictionaryIdentifier
            {
                RelKey = "link",
                RelUp = "link_self",
                Links = null,
                FilterData =
                {
                    SPName = "dbo.admin_users_groups",
                    SPInputParams = sPInputParams,
                    ColumnChecked = "checked"
                },
            };

            // Paging, checked state, filters and sort come straight from the request, and the two
            // nulls are passed unchanged to ListProvider.Init.
            var listResult = await ListProvider.Init(listIdentifier, null, null, requestDto.checkedOnClient, requestDto.rou, requestDto.filters, requestDto.filtersUnion,
                requestDto.sort, cancellationToken);
            return listResult;
        }
    }
}
