/*
 * Holds the results of IDM startup checks as flags set by other code, and reports them to the
 * health-check system. The reported status comes only from HealthStatus, which the flags do not
 * change. When the status is not Healthy, the result carries Description and Exception.
 * Description is either an explicitly set text or a report built from every false flag.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace Allabex.IDM.HealthCheck
{
    /// <summary>
    /// Проверка на готовность idm к работе
    /// </summary>
    public class IdmServiceHealthCheck : IHealthCheck
    {
        /// <summary>
        /// Explicit description; while null, Description is rebuilt from the flags on each read.
        /// </summary>
        private String m_description;

        /// <summary>
        /// Проверка на соответствие состояния запуска - всё должно быть true
        /// </summary>
        #region CheckResults

        public bool Enabled { get; set; }
        public bool CorrectSettings { get; set; }
        public bool DbConnectionCheck { get; set; }
        public bool KsIdConnectionCheck { get; set; }
        public bool MailConnectionCheck { get; set; }
        public HealthStatus HealthStatus { get; set; }

        /// <summary>
        /// An assigned text wins over the generated report until Reset clears it.
        /// </summary>
        public String Description { get => m_description ?? GetDescription(); set => m_description = value; }

        // Сбросить описание и исключение
        public void Reset()
        {
            // Clearing both lets the next unhealthy report reflect the current flags instead of an
            // earlier text or error.
            m_description = null;
            Exception = null;
        }

        #endregion CheckResults

        #region Ошибки и описания

        public Exception Exception { get; set; }

        /// <summary>
        /// Получаем отчет об ошибках
        /// </summary>
        private string GetDescription()
        {
            var lResult = new StringBuilder();

            // Each false flag appends its own localized message in this fixed order; with all
            // flags true the report is an empty string.
            if (!Enabled)
                lResult.Append(LocalizableResources.IdmServiceHealthCheck_GetDescription_Сервис_отключен_);
            if (!CorrectSettings)
                lResult.Append(LocalizableResources.IdmServiceHealthCheck_GetStartUpDescription_Конфигурация_заполнена_некорректно__);
            if (!DbConnectionCheck)
                lResult.Append(LocalizableResources.IdmServiceHealthCheck_GetStartUpDescription_Не_удалось_соединиться_с_БД_IDM__);
            if (!KsIdConnectionCheck)
                lResult.Append(LocalizableResources.IdmServiceHealthCheck_GetStartUpDescription_Не_удалось_получить_токен_KS_ID__);
            if (!MailConnectionCheck)
                lResult.Append(LocalizableResources.IdmServiceHealthCheck_GetStartUpDescription_Не_Удалось_соединиться_с_почтовым_сервисом__);
            return lResult.ToString();
        }

        #endregion Ошибки и описания

        public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken)
        {
            // A Healthy status returns a bare result, so any stored description or exception is
            // not reported.
            return HealthStatus == HealthStatus.Healthy
                ? Task.FromResult(HealthCheckResult.Healthy())
                : Task.FromResult(new HealthCheckResult(HealthStatus, Description, Exception));
        }
    }
}
