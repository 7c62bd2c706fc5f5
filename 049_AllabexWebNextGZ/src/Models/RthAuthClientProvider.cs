using Allabex.Core.Configuration;
using Allabex.Core.WebNext.Models.Core;
using Allabex.WebNext.GZ.Models.Adapters;
using Microsoft.Extensions.Options;
using RtsAuthClient = Allabex.WebNext.GZ.Models.RtsAuthClient;

namespace Allabex.WebNext.GZ.Models
{
    /// <summary>
    /// Фабрика клиента авторизации
    /// </summary>
    public class RthAuthClientProvider
    {
        private readonly IOptions<ProxyConfig> _proxyOptions;

        /// <summary>
        /// Инициализирует новый экземпляр класса фабрики клиента авторизации
        /// </summary>
        /// <param name="proxyOptions">Параметры прокси-сервера</param> 
        public RthAuthClientProvider(IOptions<ProxyConfig> proxyOptions)
        {
            _proxyOptions = proxyOptions;
        }

        /// <summary>
        /// Возвращает параметры авторизации клиентской части
        /// </summary>
        /// <param name="user">Идентификатор пользователя</param>
        /// <param name="rtsAuthAdapter">Адаптер хранилища параметров авторизации RTS API</param>
        /// <param name="cancellationToken">Токен отмены ассинхронной операции</param>
        public Task<RtsAuthSettings> GetSettingsAsync(UserSession user, RtsAuthAdapter rtsAuthAdapter,
            CancellationToken cancellationToken)
        {
            return rtsAuthAdapter.GetSettingsAsync(cancellationToken);
        }

        /// <summary>
        /// Создает новый клиент авторизации
        /// </summary>
        /// <param name="settings">Параметры авторизации клиента</param>
        /// <param name="rtsAuthAdapter">Адаптер хранилища параметров авторизации RTS API</param>
        /// <param name="user">Идентификатор пользователя</param>
        /// <param name="cancellationToken">Токен отмены ассинхронной операции</param>
        public async Task<RtsAuthClient> CreateAsync(RtsAuthSettings settings, RtsAuthAdapter rtsAuthAdapter,
            UserSession user, CancellationToken cancellationToken)
        {
            RtsAuthClient client = new RtsAuthClient(settings, user, _proxyOptions);

            RtsAuthState stateInfo = await rtsAuthAdapter.SetStateAsync(user.Name, cancellationToken);
            client.StateInfo = stateInfo;

            return client;
        }

        /// <summary>
        /// Возвращает клиент авторизации для дальнейшей работы
        /// </summary>
        /// <param name="settings">Параметры авторизации клиента.</param>
        /// <param name="rtsAuthAdapter">Адаптер хранилища параметров авторизации RTS API.</param>
        /// <param name="user">Идентификатор пользователя.</param>
        /// <param name="rid">Идентификатор состояния авторизации.</param>
        /// <param name="cancellationToken">Токен отмены асинхронной операции.</param>
        public async Task<RtsAuthClient> GetAsync(RtsAuthSettings settings, RtsAuthAdapter rtsAuthAdapter,
            UserSession user, Guid rid, CancellationToken cancellationToken)
        {
            RtsAuthClient client = new RtsAuthClient(settings, user, _proxyOptions);

            RtsAuthStateInfo? stateInfo = await rtsAuthAdapter.GetStateAsync(rid, cancellationToken);
            if (stateInfo == null) throw new Exception("Не найдена информация по указанному RID");
            client.StateInfo = stateInfo;

            return client;
        }
    }
}
