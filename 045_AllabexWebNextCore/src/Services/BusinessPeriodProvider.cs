using System;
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

        private async Task<DateTime?> GetDateAsync(string propCode, CancellationToken cancellationToken)
        {
            var value = await m_settingsAdapter.GetValueAsync(m_userSession.CreateCommandArguments(), OBJ_CODE, propCode, m_userSession.Id, cancellationToken).ConfigureAwait(false);
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;
        }
    }
}
