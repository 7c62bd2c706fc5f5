/*
 * Serves web requests for locked days: it loads a locked-day outcome, reads calendar and user
 * data, saves locks by day, by date range and for users, and toggles detalization settings. Nearly
 * every action first checks model state, then hands the work to an adapter through a proxy's
 * ExecuteAsync, passing the cancellation token both to the adapter call and to the proxy. The main
 * adapter proxy comes from the base class, and two more proxies, for user groups and detalization
 * settings, are injected. Tabular results are flattened from the first DataTable into lists of
 * column-name dictionaries, and dates sent as text must be in dd.MM.yyyy form.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.Budget.Controllers
{
	public class LockedDayController : BaseAdapterController<LockedDayAdapter>
	{
		/// <summary>
		/// Used only by GetUserList, to load the user tree in LockDays mode.
		/// </summary>
		private readonly IProxy<UsersGroupsAdapter> usersGroupsProxy;
		/// <summary>
		/// Used by ExecuteStartFormLdr and LDRBatchSaving for the detalization settings.
		/// </summary>
		private readonly IProxy<LockedDayDetalizationSettingsAdapter> lockedDayDetalizationSettingsProxy;

		public LockedDayController(AdapterControllerDeps<LockedDayAdapter> deps,
			IProxy<UsersGroupsAdapter> usersGroupsProxy,
			IProxy<LockedDayDetalizationSettingsAdapter> lockedDayDetalizationSettingsProxy
			)
			: base(deps)
		{
			this.usersGroupsProxy = usersGroupsProxy;
			this.lockedDayDetalizationSettingsProxy = lockedDayDetalizationSettingsProxy;
		}

		#region первичная загрузка
		/// <summary>
		/// Returns the identifier together with the loaded outcome so the client gets back the
		/// exact date value used for the load.
		/// </summary>
		public async Task<ActionResult<LockedDayOutcome>> LoadOutcome([FromBody] LockedDayIdentifierRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}
			var identifier = requestDto.identifier;

			// Keeps the ticks but clears the Kind flag, so a value bound as Utc or Local is passed
			// on as a plain date and time. For example, 2024-03-01 00:00 Utc stays 2024-03-01
			// 00:00 with Kind Unspecified.
			identifier.Date = DateTime.SpecifyKind(identifier.Date, DateTimeKind.Unspecified);
			var outcome = await AdapterProxy.ExecuteAsync(a => a.LoadOutcomeAsync(identifier, cancellationToken), cancellationToken);

			return ActionResult(new
			{
				identifier,
				outcome
			});
		}
		#endregion

		#region Методы для календаря 

		public async Task<ActionResult> GetCalendarData([FromBody] LockedDayGetCalendarRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}
			var table = await GetLockedDayAsync(requestDto.link, requestDto.month, requestDto.objCode, cancellationToken);
			// Produces one dictionary per row, keyed by column name. With columns Day and Locked
			// and two rows, the client gets two objects, each with keys Day and Locked. DateTime
			// cells are passed on as DateTime and other cells as they are.
			var jRows = table.AsEnumerable().Select(row =>
				table.Columns.Cast<DataColumn>().ToDictionary(column => column.ColumnName,
					column => row[column] is DateTime ? ((DateTime)row[column]) : row[column]
				)).ToList();


			return ActionResult(jRows);
		}

		private async Task<DataTable> GetLockedDayAsync(string link, int month, string objCode, CancellationToken cancellationToken)
		{
			var outcome = await AdapterProxy.ExecuteAsync(a => a.GetLockedDaysAsync(link, month, objCode, cancellationToken), cancellationToken);
			// Only the first table of the outcome's data set is used, and any further tables are
			// ignored.
			var table = outcome.Data.Tables[0];
			return table;
		}

		public async Task<ActionResult<HtmlResult>> SaveLockedDays([FromBody] LockedDaySaveRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}
			// The leading false and the two nulls are fixed here. Only the changes, mode and
			// objCode come from the request.
			var result = await AdapterProxy.ExecuteAsync(a => a.SaveLockedDaysAsync(false, requestDto.changes, null, null, requestDto.mode, requestDto.objCode, cancellationToken), cancellationToken);
			return ActionResult(result);
		}

		public async Task<ActionResult<HtmlResult>> SaveLockedDaysByDateRange([FromBody] LockedDaySaveRangeRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// ParseExact with the invariant culture accepts only the dd.MM.yyyy form, so
			// 05.03.2024 parses to 5 March and any other shape throws a FormatException before the
			// adapter is called.
			var parsedDateBegin = DateTime.ParseExact(requestDto.dateBegin, "dd.MM.yyyy",
	System.Globalization.CultureInfo.InvariantCulture);

			var parsedDateEnd = DateTime.ParseExact(requestDto.dateEnd, "dd.MM.yyyy",
System.Globalization.CultureInfo.InvariantCulture);
			// Both flags are fixed, false then true. The parsed range bounds and the request's
			// levels are passed with the changes.
			var result = await AdapterProxy.ExecuteAsync(a => a.BatchSaveLockedDaysAsync(false, true, requestDto.changes, parsedDateBegin,
				parsedDateEnd, requestDto.mode, requestDto.levels,
				requestDto.objCode,
				cancellationToken), cancellationToken);
			return ActionResult(result);
		}
		#endregion

		#region Методы для таблицы пользователей

		private async Task<DataTable> GetOpenedUsersAsync(string link, string date, CancellationToken cancellationToken)
		{
			// The selected date must also be in dd.MM.yyyy form, or the call throws before the
			// adapter is reached.
			var parsedDate = DateTime.ParseExact(date, "dd.MM.yyyy",
				System.Globalization.CultureInfo.InvariantCulture);
			var outcome = await AdapterProxy.ExecuteAsync(a => a.GetOpenedUsersAsync(link, parsedDate, null, cancellationToken), cancellationToken);

			var table = outcome.Data.Tables[0];
			
			return table;
		}

		/// <summary>
		/// Binds link and selectedDate as plain parameters rather than from the body, then flattens
		/// rows the same way as GetCalendarData.
		/// </summary>
		public async Task<ActionResult> GetUsersData(string link, string selectedDate, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}
			var table = await GetOpenedUsersAsync(link, selectedDate, cancellationToken);
			var jRows = table.AsEnumerable().Select(row =>
				table.Columns.Cast<DataColumn>().ToDictionary(column => column.ColumnName,
					column => row[column] is DateTime ? ((DateTime) row[column]) : row[column]
				)).ToList();

			return ActionResult(jRows);


		}

		public async Task<object> SaveLockedDayRangeForUsers([FromBody] LockedDaySaveRangeUsersRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}
			// Writes each date into the shared request object and saves it, awaiting one date
			// before starting the next. Dates are therefore saved in list order, and an exception
			// stops the remaining dates. An empty list saves nothing and still returns Ok.
			foreach (var selectedDate in requestDto.dates)
			{
				requestDto.selectedDate = selectedDate;
				await SaveLockedDayForUsersInner(requestDto, cancellationToken);
			}
			return Ok();
		}

		public async Task<object> SaveLockedDayForUsers([FromBody] LockedDaySaveRangeUsersRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}
			await SaveLockedDayForUsersInner(requestDto, cancellationToken);
			// Returns an anonymous object with result set to true, not the Ok status used by the
			// range version.
			return new { result = true };
		}

		private async Task SaveLockedDayForUsersInner(LockedDaySaveRangeUsersRequestDto requestDto, CancellationToken cancellationToken)
		{
			// Sends the request's link, selectedDate, mode and uids, with a fixed false flag and a
			// null argument.
			await AdapterProxy.ExecuteAsync(a => a.BatchSaveLockedDaysForUserAsync(false, requestDto.link,
				requestDto.selectedDate, requestDto.mode,
				requestDto.uids,
				null,
				cancellationToken), cancellationToken);
		}

		#endregion

		#region Методы для настроек прав "Ограничение дат для пользователей" и настройки "Вход в бюджетные таблицы по одному с просмотром статистики заполнения"

		/// <summary>
		/// Возвращает данные по пользователям для построения дерева
		/// </summary>
		public async Task<ActionResult<UserGroupsOutcome>> GetUserList(CancellationToken cancellationToken)
		{
			// Asks for the tree in LockDays mode with UserId 0.
			var ugi = new UsersGroupsIdentifier
			{
				Mode = UsersGroupsMode.LockDays,
				UserId = 0
			};

			var outcome = await usersGroupsProxy.ExecuteAsync(a => a.LoadOutcomeAsync(ugi, cancellationToken), cancellationToken);

			return ActionResult(outcome);
		}


		public async Task<ActionResult<RelationalOutcome>> ExecuteStartFormLdr(CancellationToken cancellationToken)
		{
			// Loads the settings with a null identifier.
			var outcome = await lockedDayDetalizationSettingsProxy.ExecuteAsync(a => a.LoadOutcomeAsync(null, cancellationToken), cancellationToken);
			return ActionResult(outcome);
		}

		public async Task<ActionResult<HtmlResult>> LDRBatchSaving(CancellationToken cancellationToken, bool enable)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}
			// The check runs only when enabling. If its Result is above 1, that check result is
			// returned and nothing is saved. A Result of 0 or 1 falls through to the batch save,
			// which also runs directly when disabling.
			if (enable)
			{
				var result = await lockedDayDetalizationSettingsProxy.ExecuteAsync(a => a.CheckSaveDetalizationSettingsAsync(cancellationToken), cancellationToken);
				if (result.Result > 1)
				{
					return ActionResult(result);
				}
			}
			var outcome = await lockedDayDetalizationSettingsProxy.ExecuteAsync(a => a.BatchSaveDetalizationSettingsAsync(enable, cancellationToken), cancellationToken);
			return ActionResult(outcome);
		}

		#endregion
	}
}
