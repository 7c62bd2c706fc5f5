using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.WebNext.Core.Services
{
    /// <summary>
    /// The business period of the signed-in user: the settings BEGIN_DATE, END_DATE and
    /// CURRENT_DATE of the object BUSINESS_PERIOD for the user in the user's database. Unset, the
    /// period is the current year and the current date is today.
    /// </summary>
    public class BusinessPeriodProvider
    {
        private const string OBJ_CODE = "BUSINESS_PERIOD";

        private readonly SettingsAdapter m_settingsAdapter;
        private readonly UserSession m_userSession;

        public BusinessPeriodProvider(SettingsAdapter settingsAdapter, IUserSessionAccessor userSessionAccessor)
        {
            m_settingsAdapter = settingsAdapter;
            m_userSession = userSessionAccessor.UserSession;
        }

        public async Task<BusinessPeriodOutcome> GetBusinessPeriodAsync(CancellationToken cancellationToken = default)
        {
            var today = DateTime.Today;
            return new BusinessPeriodOutcome
            {
                BeginDate = await GetDateAsync("BEGIN_DATE", cancellationToken).ConfigureAwait(false) ?? new DateTime(today.Year, 1, 1),
                EndDate = await GetDateAsync("END_DATE", cancellationToken).ConfigureAwait(false) ?? new DateTime(today.Year, 12, 31),
                CurrentDate = await GetDateAsync("CURRENT_DATE", cancellationToken).ConfigureAwait(false) ?? today
            };
        }

        /// <summary>
        /// The periods to choose from by their keys (a copy of the business period's select list, for the caller to change).
        /// </summary>
        public async Task<Dictionary<int, string>> GetSelectedList(CancellationToken cancellationToken = default)
        {
            var outcome = await GetBusinessPeriodAsync(cancellationToken).ConfigureAwait(false);
            return new Dictionary<int, string>(outcome.SelectList);
        }

        /// <summary>
        /// The user's business period for the client: its dates and the period chosen (setting SELECTED_PERIOD, its key).
        /// </summary>
        public async Task<BuisnessPeriodDataDto> GetBusinessPeriodDtoAsync(CancellationToken cancellationToken = default)
        {
            var outcome = await GetBusinessPeriodAsync(cancellationToken).ConfigureAwait(false);
            var selected = await m_settingsAdapter.GetValueAsync(m_userSession.CreateCommandArguments(), OBJ_CODE, "SELECTED_PERIOD", m_userSession.Id, cancellationToken).ConfigureAwait(false);
            return new BuisnessPeriodDataDto
            {
                Begin = outcome.BeginDate,
                End = outcome.EndDate,
                Current = outcome.CurrentDate,
                SelectedPeriod = int.TryParse(selected, out var key) ? (SelectListPeriod)key : outcome.SelectedPeriod
            };
        }

        /// <summary>
        /// Saves the business period of the user (<paramref name="userId"/>, else the signed-in user): its current, begin and
        /// end dates and the period chosen.
        /// </summary>
        public async Task SaveBuisnessPeriod(DateTime current, DateTime begin, DateTime end, int? userId, SelectListPeriod selectedPeriod, CancellationToken cancellationToken = default)
        {
            var user = userId ?? m_userSession.Id;
            var arguments = m_userSession.CreateCommandArguments();
            await m_settingsAdapter.SetValueAsync(arguments, OBJ_CODE, "BEGIN_DATE", begin.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), user, cancellationToken).ConfigureAwait(false);
            await m_settingsAdapter.SetValueAsync(arguments, OBJ_CODE, "END_DATE", end.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), user, cancellationToken).ConfigureAwait(false);
            await m_settingsAdapter.SetValueAsync(arguments, OBJ_CODE, "CURRENT_DATE", current.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), user, cancellationToken).ConfigureAwait(false);
            await m_settingsAdapter.SetValueAsync(arguments, OBJ_CODE, "SELECTED_PERIOD", ((int)selectedPeriod).ToString(CultureInfo.InvariantCulture), user, cancellationToken).ConfigureAwait(false);
        }

        private async Task<DateTime?> GetDateAsync(string propCode, CancellationToken cancellationToken)
        {
            var value = await m_settingsAdapter.GetValueAsync(m_userSession.CreateCommandArguments(), OBJ_CODE, propCode, m_userSession.Id, cancellationToken).ConfigureAwait(false);
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;
        }
    }
}
