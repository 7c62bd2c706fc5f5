/*
 * Returns the startup notifications from the injected NotificationsCollection as a GET on
 * "startup-notification"; exceptions are logged and turned into a bad-request response.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Allabex.Core.Notifications;
using Allabex.WebNext.Core.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Уведомления, отображающиеся при входе в приложение
    /// </summary>
    [Route("startup-notification")]
    public class StartupNotificationsController : BaseController
    {
        /// <summary>
        /// The constructor parameter has the same name as this field, so the assignment needs
        /// "this." to reach the field.
        /// </summary>
        private NotificationsCollection m_notificationsProvider;

        public StartupNotificationsController(
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor,
            NotificationsCollection m_notificationsProvider)
            : base(loggerFactory, userSessionAccessor)
        {
            this.m_notificationsProvider = m_notificationsProvider;
        }

        /// <summary>
        /// Получение списка уведомлений, отображающихся при входе в приложение
        /// </summary>
        [HttpGet]
        [ProducesResponseType(typeof(List<IStartupNotification>), 200)]
        [ProducesResponseType(500)]
        public async Task<IActionResult> IndexAsync()
        {
            try
            {
                // Hands the collection to Ok as is; no filtering by user or session happens here.
                return Ok(m_notificationsProvider.Notifications);
            }
            catch (Exception ex)
            {
                // The error info built and logged by the base controller is returned as a 400
                // response.
                var errorInfo = await CreateAndLogError(ex, "Ошибка выполнения операции", "");
                return BadRequest(errorInfo);
            }
        }


    }
}
