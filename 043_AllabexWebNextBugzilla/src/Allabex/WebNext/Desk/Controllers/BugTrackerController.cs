/*
 * Exposes three endpoints that each take a posted relational outcome, turn it into an adapter DTO
 * and pass it to the Bugzilla service client, returning the client's result. All three share the
 * same steps: reject an invalid model state, build the DTO in GetUserConnectionSettingsDto from
 * the session's connection settings and values read from the outcome, then make one awaited client
 * call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.BugzillaService.Client;
using Allabex.BugzillaService.Common.Dtos;
using Allabex.DbClient;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.WebNext.Core.Controllers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Allabex.WebNext.Desk.Controllers
{
    public class BugTrackerController : BaseController
    {
        private readonly HttpBugzillaServiceClient m_bugzillaServiceClient;

        public BugTrackerController(HttpBugzillaServiceClient bugzillaServiceClient,
            ILoggerFactory loggerFactory, Core.IUserSessionAccessor userSessionAccessor) :
            base(loggerFactory, userSessionAccessor)
        {
            m_bugzillaServiceClient = bugzillaServiceClient;
        }

        /// <summary>
        /// Returns the awaited client result, which converts implicitly to the action result; an
        /// invalid model state returns the error before the client is called.
        /// </summary>
        public async Task<ActionResult<RelationalOutcomeDto>> GetData([FromBody] BugzillaReportDto dto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            var model = GetUserConnectionSettingsDto(dto.outcome);

            var result = await m_bugzillaServiceClient.GetEmployeBugs(model, cancellationToken);

            return result;
        }

        public async Task<ActionResult<RelationalOutcomeDto>> GetTests([FromBody] BugzillaReportDto dto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            var model = GetUserConnectionSettingsDto(dto.outcome);

            var result = await m_bugzillaServiceClient.GetEmployeTests(model, cancellationToken);

            return result;
        }

        public async Task<ActionResult<RelationalOutcomeDto>> GetTestsReportList([FromBody] BugzillaReportDto dto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            var model = GetUserConnectionSettingsDto(dto.outcome);

            var result = await m_bugzillaServiceClient.GetEmployeTestsList(model, cancellationToken);

            return result;
        }

        /// <summary>
        /// Combines the current session's connection settings with the date, executer login and
        /// event database connection string read from the outcome at index 0.
        /// </summary>
        private EmployeAdapterDto GetUserConnectionSettingsDto(RelationalOutcome outcome)
        {
            ConnectionSettings settings = UserSession.ConnectionSettings;

            // Converts the data source type by its numeric value through its string form; if that
            // parse fails, an empty DTO with no connection or identifier is returned.
            if (!Enum.TryParse(((byte)settings.DataSourceType).ToString(), true, out DataSourceTypesDto dataSourceType))
                return new EmployeAdapterDto();

            // This check runs after the parse, so a null outcome yields an empty DTO whenever the
            // parse fails and throws only otherwise.
            if (outcome == null)
                throw new ArgumentNullException(nameof(outcome));

            var date = MacroUtils.GetDateValue(outcome, 0, "date");
            var employeLogin = MacroUtils.GetStringValue(outcome, 0, "executer_login");
            var connectionString = MacroUtils.GetStringValue(outcome, 0, "event_db_connect_str");
            // Link is filled only when the outcome is a DocumentEditOutcome; for any other outcome
            // type it stays null.
            var documentEditOutcome = outcome as DocumentEditOutcome;
            string link = documentEditOutcome?.Link;

            var v = new EmployeAdapterDto
            {
                Connection = settings,
                Identifier = new EmployeeReportsIdentifierDto
                {
                    Date = date,
                    Link = link,
                    UserId = employeLogin,
                    TestsReportConnectionString = connectionString
                }
            };

            return v;
        }

        /// <summary>
        /// Request body wrapper; JsonProperty makes the public field take part in JSON binding.
        /// </summary>
        public class BugzillaReportDto
        {
            [JsonProperty]
            public RelationalOutcome outcome;
        }
    }
}
