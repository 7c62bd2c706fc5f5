using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Identifiers;
using Allabex.SMEV.DomainModels.Tools;

namespace Allabex.SMEV.DomainModels.Smev3
{
    /// <summary>
    /// Результат Получение данных для формы редактирования версии 3.
    /// </summary>
    public class GetEditOutcome<TObj> : GetEditOutcome
    {
        /// <summary>
        /// Токен отмены.
        /// </summary>
        public CancellationToken CancellationToken { get; }
        
        /// <summary>
        /// Делегат создания объекта.
        /// </summary>
        public CreateObjectDelegate CreateObjectAsync { get; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="dataSource">Источник данных.</param>
        /// <param name="objCode">Код объекта.</param>
        /// <param name="createObjectAsync">Делегат создания объекта.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public GetEditOutcome(DataSource dataSource, string objCode, CreateObjectDelegate createObjectAsync, CancellationToken cancellationToken)
            : base(dataSource, objCode)
        {
            // A missing factory is rejected at construction, so every later GetObjectAsync call
            // can invoke it without a null check.
            CreateObjectAsync = createObjectAsync ?? throw new ArgumentNullException(nameof(createObjectAsync));

            // The token is captured once here and passed to every data load and object creation
            // made through this instance.
            CancellationToken = cancellationToken;
        }

        /// <summary>
        /// Получить объект.
        /// </summary>
        /// <param name="parentProtocol">Протокол основного процесса.</param>
        /// <param name="link">Связь на данные.</param>
        public async Task<TObj> GetObjectAsync(Protocol parentProtocol, int link)
        {
            // Zero and negative links are treated as absent and yield default(TObj) without
            // touching the data source.
            if (link <= 0)
            {
                return default;
            }

            // The integer is converted to its string form, so 42 is looked up as "42".
            return await GetObjectAsync(parentProtocol, link.ToString()).ConfigureAwait(false);
        }

        /// <summary>
        /// Получить объект.
        /// </summary>
        /// <param name="parentProtocol">Протокол основного процесса.</param>
        /// <param name="link">Связь на данные.</param>
        public async Task<TObj> GetObjectAsync(Protocol parentProtocol, string link)
        {
            // Null, empty or whitespace-only links yield default(TObj) and no data is loaded.
            if (string.IsNullOrWhiteSpace(link))
            {
                return default;
            }

            var data = await GetDataAsync(link, CancellationToken).ConfigureAwait(false);

            // The factory receives the loaded DataSet together with this instance's DataSource and
            // token.
            return await CreateObjectAsync(parentProtocol, DataSource, data, CancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Получить объект.
        /// </summary>
        /// <param name="parentProtocol">Протокол основного процесса.</param>
        /// <param name="links">Связи на данные.</param>
        public async Task<Dictionary<string, TObj>> GetObjectAsync(Protocol parentProtocol, List<int> links)
        {
            // Each integer link becomes its string form, so [1, 2] is looked up as ["1", "2"].
            var strLinks = links.Select(i => i.ToString()).ToList();

            return await GetObjectAsync(parentProtocol, strLinks).ConfigureAwait(false);
        }

        /// <summary>
        /// Получить объект.
        /// </summary>
        /// <param name="parentProtocol">Протокол основного процесса.</param>
        /// <param name="links">Связи на данные.</param>
        private async Task<Dictionary<string, TObj>> GetObjectAsync(Protocol parentProtocol, List<string> links)
        {
            // The returned keys become the keys of the result; a link with no data entry therefore
            // has no entry in the result.
            var dicData = await GetDataAsync(links, CancellationToken);
            var dict = new Dictionary<string, TObj>();

            // Objects are created one after another, each awaited before the next, so factory
            // calls never overlap.
            foreach (var data in dicData)
            {
                var obj = await CreateObjectAsync(parentProtocol, DataSource, data.Value, CancellationToken).ConfigureAwait(false);

                // Add throws on a key that is already present, so the data keys must be unique.
                dict.Add(data.Key, obj);
            }

            return dict;
        }

        /// <summary>
        /// Делегат создания объекта.
        /// </summary>
        /// <param name="protocol">Протокол основного процесса.</param>
        /// <param name="dataSource">Источник данных.</param>
        /// <param name="data">Данные.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public delegate Task<TObj> CreateObjectDelegate(Protocol protocol, DataSource dataSource, System.Data.DataSet data, CancellationToken cancellationToken);
    }


}
