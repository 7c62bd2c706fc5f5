/*
 * Serves widget data for the current session. Each action builds CommandArguments from the
 * session's data source, delegates to one of two injected adapters and wraps the adapter's result
 * in an HtmlResult. LoadOutcome runs the whole widget query through the desktop tree adapter.
 * GetWidgetData fetches data by the query's Link through the widget adapter.
 * RemoveFilterFromTasksWidget removes a filter from a widget, both given by their links. Apart
 * from the two adapters, no state is kept between calls.
 */
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.Desktop;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.UsersSession;
using Allabex.WebNext.Core.UsersSession.ProjectClasses;
using Allabex.WebNext.GZ.Models.Adapters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Allabex.WebNext.Core;
using Timer = System.Timers.Timer;
namespace Allabex.WebNext.GZ.Controllers
{
    public class GZWidgetController : BaseController<GZWidgetController>
    {
        private readonly WebWidgetAdapter m_webWidgetAdapter;
        private readonly DesktopTreeAdapter m_desktopTreeAdapter;
        // ReSharper disable once SuggestBaseTypeForParameterInConstructor
        public GZWidgetController(ILoggerFactory loggerFactory,
            DesktopTreeAdapter desktopTreeAdapter,
            WebWidgetAdapter webWidgetAdapter,
            IUserSessionAccessor userSessionAccessor)
            : base(loggerFactory, userSessionAccessor)
        {
            m_desktopTreeAdapter = desktopTreeAdapter;
            m_webWidgetAdapter = webWidgetAdapter;
        }
        #region Controllers
        /// <summary>
        /// Загрузка таблицы при открытии графика
        /// </summary>
        /// <param name="requestDto">Параметры запроса</param>
        /// <param name="cancellationToken">Для отмены запроса</param>
        /// <returns>Данные</returns>
        public async Task<ActionResult<HtmlResult>> LoadOutcome([FromBody] WidgetSqueryRequestDto requestDto, CancellationToken cancellationToken)
        {
            var widgetSquery = requestDto.widgetSquery;
            var arguments = new CommandArguments(UserSession.DataSource);
            // The whole widget query object goes to WiShowAsync, and only the Data of the returned
            // outcome reaches the client.
            var desktopOutcome = await m_desktopTreeAdapter.WiShowAsync(arguments, widgetSquery, cancellationToken);
            var outcomeData = desktopOutcome.Data;
            return new HtmlResult { Data = outcomeData };
        }

        /// <summary>
        /// Обновление собственной модели здесь нет
        /// </summary>
        public async Task<object> GetWidgetData([FromBody] WidgetSqueryRequestDto requestDto, CancellationToken cancellationToken)
        {
            var widgetSquery = requestDto.widgetSquery;
            var arguments = new CommandArguments(UserSession.DataSource);

            // Only the query's Link is passed, so the other fields of widgetSquery have no effect
            // on this call.
            var dataFill = await m_webWidgetAdapter.GetWidgetDataAsync(arguments, widgetSquery.Link, cancellationToken, null);

            return new HtmlResult
            {
                Data = dataFill
            };
        }

        /// <summary>
        /// Удаление фильтра с вкладки "Мои задачи"
        /// </summary>
        /// <param name="filterLink">Линк проекции</param>
        /// <param name="widgetLink">Линк виджета</param>
        public async Task<HtmlResult> RemoveFilterFromTasksWidget(int filterLink, int widgetLink, CancellationToken token = default)
        {
            var arguments = new CommandArguments(UserSession.DataSource);
            // Both links come straight from the request without checks, and the adapter's result
            // is returned unchanged in Data.
            var dataFill = await m_webWidgetAdapter.RemoveFilterFromTasksWidgetAsync(arguments, filterLink, widgetLink, null, token);
            return new HtmlResult
            {
                Data = dataFill
            };
        }
        #endregion
    }
}
