using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter
{
    /// <summary>
    /// Адаптер СМЭВ-3
    /// </summary>
    public interface ISmev3Adapter
    {
        /// <summary>
        /// Отправить запрос асинхронно
        /// </summary>
        /// <param name="args">Аргументы запроса</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns>Задача отправки запроса</returns>
        Task<SendRequestResult> SendRequestAsync(SendRequestArgs args,CancellationToken cancellationToken);
        /// <summary>
        /// Отправить ответ
        /// </summary>
        /// <param name="args">Аргументы запроса</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns>Задача отправки ответа</returns>
        Task<SendResponseResult> SendResponseAsync(SendResponseArgs args, CancellationToken cancellationToken);
        /// <summary>
        /// Показать ответ
        /// </summary>
        /// <param name="args">Аргументы запроса</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns>Задача отображения ответа</returns>
        Task<ShowResponseResult> ShowResponseAsync(ShowResponseArgs args,CancellationToken cancellationToken);
        /// <summary>
        /// Тестировать исходящий вызов
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns>Задача тестирования</returns>
        Task<HtmlResult> PersonalCertificateTestAsync(DataSource dataSource, CancellationToken cancellationToken);

    }
}
