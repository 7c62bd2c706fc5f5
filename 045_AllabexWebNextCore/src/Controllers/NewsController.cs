/*
 * Serves the news list to anonymous callers in two ways, both wrapped in the same success-or-error
 * response DTO. GetNews resolves a NewsModel and asks it whether the news service is in use, and
 * fetches non-authenticated news only when it is. DeprecatedGetNews instead loads mail through
 * MailGroupAdapter, using a copy of the default connection settings switched to the configured
 * news account and the caller's IP, and turns the matching messages into news items. In both
 * actions, an exception is passed to CreateAndLogError and returned as an error response rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Common.Application;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.MailManager;
using Allabex.Core.DomainObjects.MailManager;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.MailService.Common.Enums;
using Allabex.NewsService.Common.Enums;
using Allabex.NewsService.Common.Models;
using Allabex.WebNext.Core.Dto;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Контроллер новостей
    /// </summary>
    public class NewsController : BaseController<NewsController>
    {
        /// <summary>
        /// GetNews resolves a model from this on every call instead of keeping one model instance.
        /// </summary>
        private readonly ModelProvider<NewsModel> m_modelNewsProvider;
        private readonly MailGroupAdapter m_mailGroupAdapter;
        /// <summary>
        /// These are the default profile's settings. GetNewsFromMail clones their
        /// ConnectionSettings before overriding the account, host address and password.
        /// </summary>
        private readonly SqlClientSettings m_sqlClientSettings;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="loggerFactory">loggerFactory</param>
        /// <param name="userSessionAccessor">accessor сессии пользователя</param>
        /// <param name="modelNewsProvider">model provider новостей</param>
        /// <param name="mailGroupAdapter">адаптер списка событий</param>
        /// <param name="sqlSettingsFactory">настройки клиента (профиль приложения по умолчанию)</param>
        public NewsController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, ModelProvider<NewsModel> modelNewsProvider, MailGroupAdapter mailGroupAdapter, Func<string, SqlClientSettings> sqlSettingsFactory) : 
            base(loggerFactory, userSessionAccessor)
        {
            m_modelNewsProvider = modelNewsProvider;
            m_mailGroupAdapter = mailGroupAdapter;
            m_sqlClientSettings = sqlSettingsFactory.GetSqlSettings();
        }

        /// <summary>
        /// Получения списка новостей.
        /// </summary>        
        [AllowAnonymous]
        public async Task<GetNewsResponseDto> GetNews(CancellationToken cancellationToken)
        {
            try
            {
                var model = m_modelNewsProvider.ResolveModel();
                // When IsUseNewsServiceAsync yields false, newsResult stays null. The success
                // response below then carries a null list, not an error.
                var newsResult = (await model.IsUseNewsServiceAsync(cancellationToken)).Value
                    ? await model.GetNonAuthNewsAsync(cancellationToken: cancellationToken)
                    : null;

                return ProxyStoreResponse<List<EventsModel>, ErrorInfo, GetNewsResponseDto>.CreateSuccessResponse(
                    newsResult?.Value
                );
            }
            catch (Exception e)
            {
                // Any failure in the flag check or the fetch ends here. The caller receives
                // ErrorInfo in an error response instead of an unhandled exception.
                var errorInfo = await CreateAndLogError(e, "Ошибка выполнения операции");
                return ProxyStoreResponse<List<EventsModel>, ErrorInfo, GetNewsResponseDto>.CreateErrorResponse(
                    errorInfo
                );
            }
        }

        /// <summary>
        /// Получения списка новостей (устаревший метод).
        /// </summary>        
        [AllowAnonymous]
        public async Task<GetNewsResponseDto> DeprecatedGetNews()
        {
            try
            {
                // Unlike GetNews, this does not check IsUseNewsServiceAsync; it always reads news
                // from mail. It can return an empty list when the settings clone fails its cast.
                return ProxyStoreResponse<List<EventsModel>, ErrorInfo, GetNewsResponseDto>.CreateSuccessResponse(
                    await GetNewsFromMail()
                );
            }
            catch (Exception e)
            {
                var errorInfo = await CreateAndLogError(e, "Ошибка выполнения операции");
                return ProxyStoreResponse<List<EventsModel>, ErrorInfo, GetNewsResponseDto>.CreateErrorResponse(
                    errorInfo
                );
            }
        }

        /// <summary>
        /// Получение новостей из почты
        /// </summary>
        /// <returns>новости</returns>
        private async Task<List<EventsModel>> GetNewsFromMail()
        {
            // Clone returns object. The as-cast yields null if the copy is not ConnectionSettings,
            // and then no query is made.
            var connectionSettings = m_sqlClientSettings.ConnectionSettings.Clone() as ConnectionSettings;
            if (connectionSettings == null)
            {
                return new List<EventsModel>();
            }

            // The query runs under the news account from SystemSettings rather than the default
            // profile's user. The remote IP of the current request goes into UserHostAddress.
            connectionSettings.UserName = SystemSettings.Config.DbNewsAccount;
            connectionSettings.Password = SystemSettings.Config.DbNewsPassword;
            connectionSettings.UserHostAddress = LoginHelper.GetRemoteIP(this.HttpContext, false);

            var parameters = new CommandArguments(connectionSettings, null, LicensingMode.None);
            // These two arguments are passed as they stand to LoadOutcomeAsync.
            parameters.Arguments = new object[] { 1L, null };

            // An exception here is not caught in this method. It reaches the catch in
            // DeprecatedGetNews. For example, three messages (two MessageEmail dated the 5th and
            // the 3rd, one of another type) give two items, the 5th first.
            var group = await m_mailGroupAdapter.LoadOutcomeAsync(parameters);

            // Only the news account's mail (MessageEmail) becomes news, newest first. Each item has StartDate and EndDate
            // both equal to the mail date, and it is a priority item only when the mail state is
            // Important.
            return group.Messages.FindAll(msg => msg.Type == EmailType.MessageEmail)
                .OrderByDescending(m => m.Date)
                .Select(m => new EventsModel
                {
                    Type = TypeEventsEnum.NewsActive,
                    Name = m.Theme,
                    Text = m.Body,
                    StartDate = m.Date,
                    EndDate = m.Date,
                    Priority = m.State == MailState.Important
                })
                .ToList();
        }
    }
}
