using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.EGRIP;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.EGRUL;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.ZPVIPEGR;
using Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter
{
    /// <summary>
    /// Менеджер адаптеров модели СМЭВ 3.
    /// </summary>
    public static class Smev3AdapterManager
    {
        /// <summary>
        /// Коллекция адаптеров.
        /// </summary>
        private static readonly Dictionary<string, Type> m_adapters = new Dictionary<string, Type>()
        {
            { "EGRN_STATEMENT_REQ", typeof(EgrnAdapter_v1_1_2) },
            { "FNS_EGRIP_REQ", typeof(VipIPAdapter) },
            { "FNS_EGRUL_REQ", typeof(VipULAdapter) },
            { "FNS_ZPVIPEGRIP_REQ", typeof(FnsZpvipegrAdapter) },
            { "FNS_ZPVIPEGRUL_REQ", typeof(FnsZpvipegrAdapter) }
        };

        /// <summary>
        /// Подсчет данных для отправки запроса по адаптеру.
        /// </summary>
        /// <param name="dataSource">Источник данных.</param>
        /// <param name="objCode">Код объекта.</param>
        /// <param name="links">Связи данных.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public static async Task<List<Smev3OutData>> SendRequestAsync(DataSource dataSource, string objCode, List<string> links, CancellationToken cancellationToken)
        {
            // An unknown objCode throws NotSupportedException before any data is read.
            var adapter = GetSmev3Adapter(objCode);

            return await adapter.SendRequestAsync(dataSource, objCode, links, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Подсчет данных для отправки ответа по адаптеру.
        /// </summary>
        /// <param name="dataSource">Источник данных.</param>
        /// <param name="objCode">Код объекта.</param>
        /// <param name="links">Связи данных.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public static async Task<List<Smev3OutRespData>> SendResponseAsync(DataSource dataSource, string objCode, List<string> links, CancellationToken cancellationToken)
        {
            var adapter = GetSmev3Adapter(objCode);

            return await adapter.SendResponseAsync(dataSource, objCode, links, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Подсчет данных для отображения ответа по адаптеру.
        /// </summary>
        /// <param name="dataSource">Источник данных.</param>
        /// <param name="objCode">Код объекта.</param>
        /// <param name="links">Связи данных.</param>
        /// <param name="showResponseMode">Режим формирования ответа на запрос.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public static async Task<List<Smev3RequestInfo>> ShowResponseAsync(DataSource dataSource, string objCode, List<string> links, ShowResponseMode showResponseMode, CancellationToken cancellationToken)
        {
            var adapter = GetSmev3Adapter(objCode);

            return await adapter.ShowResponseAsync(dataSource, objCode, links, showResponseMode, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Получение адаптера запроса данных СМЭВ.
        /// </summary>
        /// <param name="objCode">Код объекта.</param>
        private static Smev3Adapter GetSmev3Adapter(string objCode)
        {
            // TryGetValue throws ArgumentNullException for a null objCode; a code that is not in
            // the table falls through to NotSupportedException.
            if (m_adapters.TryGetValue(objCode, out var type))
            {
                // A new adapter instance is created per call, so adapters hold no state between
                // calls; each mapped type needs a public parameterless constructor.
                return (Smev3Adapter)Activator.CreateInstance(type);
            }

            // ThrowAdapterNotFound always throws, so the following return is never reached.
            ThrowAdapterNotFound(objCode);
            return null;
        }

        /// <summary>
        /// Исключение отсутствия типа адаптера.
        /// </summary>
        /// <param name="objCode">Код объекта.</param>
        /// <exception cref="NotSupportedException">Исключение отсутствия типа адаптера.</exception>
        private static void ThrowAdapterNotFound(string objCode)
        {
            // The object code is included in the message so the unsupported request type can be
            // identified from the log.
            throw new NotSupportedException($"Не найден адаптер формирования данных СМЭВ 3 для объекта {objCode}.");
        }
    }
}
