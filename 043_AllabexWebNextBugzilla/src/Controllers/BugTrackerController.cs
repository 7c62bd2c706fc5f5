/*
 * Serves three Bugzilla reports: employee bugs, employee tests and a test report list. Each action
 * validates the model, then builds an EmployeAdapterDto from the session's connection settings
 * plus the date, executer login, event database connection string and optional link taken from the
 * posted outcome. That DTO is passed with the cancellation token to the matching client call,
 * whose RelationalOutcomeDto is returned as is. The client is constructor-injected, so it must be
 * registered, for example by AddBugzilla.
 */
using Allabex.BugzillaService.Client;
using Allabex.BugzillaService.Common.Dtos;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.Utils;
using Allabex.DbClient;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;
using CommonDto = Allabex.BugzillaService.Common.Dtos;

namespace Allabex.WebNext.Bugzilla.Controllers
{
    public class BugTrackerController : BaseController
    {
        private readonly HttpBugzillaServiceClient bugzillaServiceClient;

        /// <summary>
        /// Request body wrapper; the outcome field is deserialized from JSON and supplies the
        /// values read by GetUserConnectionSettingsDto.
        /// </summary>
        public class BugzillaReportDto
        {
            [JsonProperty]
            public RelationalOutcome outcome;
        }

        public BugTrackerController(
            BaseControllerDeps deps,
            HttpBugzillaServiceClient bugzillaServiceClient) : base(deps)
        {
            this.bugzillaServiceClient = bugzillaServiceClient;
        }

        /// <summary>
        /// Employee bugs; GetTests and GetTestsReportList differ only in the client method they
        /// call.
        /// </summary>
        public async Task<ActionResult<RelationalOutcomeDto>> GetData([FromBody] BugzillaReportDto dto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            // Throws ArgumentNullException when the body has no outcome, unless the data source
            // mapping fails first.
            var model = GetUserConnectionSettingsDto(dto.outcome);

            var result = await this.bugzillaServiceClient.GetEmployeBugs(model, cancellationToken);

            return result;
        }

        public async Task<ActionResult<RelationalOutcomeDto>> GetTests([FromBody] BugzillaReportDto dto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            var model = GetUserConnectionSettingsDto(dto.outcome);

            var result = await this.bugzillaServiceClient.GetEmployeTests(model, cancellationToken);

            return result;
        }

        public async Task<ActionResult<RelationalOutcomeDto>> GetTestsReportList([FromBody] BugzillaReportDto dto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            var model = GetUserConnectionSettingsDto(dto.outcome);

            var result = await this.bugzillaServiceClient.GetEmployeTestsList(model, cancellationToken);

            return result;
        }

        /// <summary>
        /// Получение параметров подключения БД с источника данных
        /// </summary>
        private EmployeAdapterDto GetUserConnectionSettingsDto(RelationalOutcome outcome)
        {
            ConnectionSettings cs = UserSession.ConnectionSettings;

            // Maps by numeric value, not name: a DataSourceType of 2 becomes "2" and parses to the
            // DataSourceTypesDto member with value 2.
            if (!Enum.TryParse(((int) cs.DataSourceType).ToString(), true, out CommonDto.DataSourceTypesDto dataSourceType))
            {
                // This return comes before the null check, so a failed mapping yields an empty DTO
                // with no Connection or Identifier even when outcome is null.
                return new EmployeAdapterDto() { };
            }

            if (outcome == null)
            {
                throw new ArgumentNullException(nameof(outcome));
            }

            // All three values are read at index 0 of the outcome under the keys "date",
            // "executer_login" and "event_db_connect_str".
            DateTime date = MacroUtils.GetDateValue(outcome, 0, "date");
            string executer = MacroUtils.GetStringValue(outcome, 0, "executer_login");
            string connection = MacroUtils.GetStringValue(outcome, 0, "event_db_connect_str");
            // Link is set only when the outcome is a DocumentEditOutcome; otherwise it stays null.
            string link = (outcome as DocumentEditOutcome)?.Link;

            // The whole session ConnectionSettings object is passed along as Connection.
            var dto = new EmployeAdapterDto()
            {
                Connection = cs,
                Identifier = new EmployeeReportsIdentifierDto
                {
                    Date = date,
                    Link = link,
                    UserId = executer,
                    TestsReportConnectionString = connection
                }
            };

            return dto;
        }
    }
}
