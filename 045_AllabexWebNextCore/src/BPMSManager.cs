using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Adapters.BPMS;
using Allabex.Core.DomainObjects.BPMS;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.Core.List;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// Менеджер бизнес процессов
    /// </summary>
    public class BPMSManager
    {
        #region Constants

        /// <summary>
        /// Шаблон узла, содержащего подчиненные дочерние узлы
        /// </summary>
        private const string NODE_WITH_ITEMS_PATTERN = "{0}&nbsp<font style=\"color:blue;\">({1})</font></b>";

        /// <summary>
        /// Уникальная часть строки, определяющей наличие дочерних узлов в названии узла
        /// </summary>
        private const string NODE_WITH_ITEMS_UNIQUE_STRING = "&nbsp<font style=\"color:blue;\">";

        #endregion

        #region Fields

        private readonly UserSession m_user;
        private readonly IProxy<BPMSTreeAdapter> m_bpmsTreeProxy;
        private readonly IProxy<BPMSAdapter> m_bpmsProxy;

        #endregion

        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="user">User</param>
        public BPMSManager(
            UserSession user,
            IProxy<BPMSTreeAdapter> bpmsTreeProxy)
            : this(user)
        {
            m_bpmsTreeProxy = bpmsTreeProxy;
        }

        public BPMSManager(
            UserSession user,
            IProxy<BPMSAdapter> bpmsProxy)
            : this(user)
        {
            m_bpmsProxy = bpmsProxy;
        }

        /// <summary>
        /// Both public constructors chain here, so m_user is always set, but only one of the two
        /// proxies ever is.
        /// </summary>
        private BPMSManager(UserSession user)
        {
            m_user = user;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Этот флаг указывает на доступность функциональности бизнес процессов для текущей базы и текущего пользователя
        /// </summary>
        /// <returns>>0 - если доступно</returns>
        public async Task<int> GetBPMSUseAsync(CancellationToken cancellationToken = default)
        {
            // Needs m_bpmsTreeProxy, which only the BPMSTreeAdapter constructor sets.
            var queryResult = await m_bpmsTreeProxy.ExecuteAsync(a => a.GetBPMSUseAsync(new CommandArguments(m_user.DataSource), cancellationToken), cancellationToken);
            return queryResult.Result;
        }
        #endregion

        /// <summary>
        /// Получение из БД дерева БП во всех строках
        /// </summary>
        /// <returns>Объект DataTable, содержащий дерево</returns>
        public async Task<DataTable> GetTreeDataTableAsync(CancellationToken cancellationToken = default)
        {
            var commandArguments = new CommandArguments(m_user.DataSource);
            // Licensing is disabled for this load only; other calls in this class leave it on.
            commandArguments.DisableLicensing();
            // A single null argument is passed; the adapter receives one slot rather than an empty
            // array.
            commandArguments.Arguments = new object[1];

            var outcome = await m_bpmsTreeProxy.ExecuteAsync(a => a.GetTreeDataSetAsync(commandArguments, cancellationToken), cancellationToken);
            // Only the first table is returned. An outcome with no tables throws here instead of
            // returning null.
            return outcome.Data.Tables[0];
        }

        public async Task<DocumentListOutcome> GetChangeExecuterDictionaryDataAsync(UserSession user, IProxy<DictionaryAdapter> dictionaryProxy, string objectCode, List<string[]> values, List<string[]> values2, CancellationToken cancellationToken)
        {
            //Если входит две разные таблицы после переадрессации- меняем спискок исполнителей этой процедурой ,иначе отображение справочника задачи на типовой задачи в БП и стандартной процедурой
            if (null != values2)
            {
                var bpmsGuids = new BPMSGuids {Values = values, ValuesStatus = values2};
                var commandArguments = new CommandArguments(user.DataSource);
                // This branch uses m_bpmsProxy, which only the BPMSAdapter constructor sets; an
                // instance built with the tree proxy throws a NullReferenceException here. The
                // data source comes from the user argument, not from m_user.
                return await m_bpmsProxy.ExecuteAsync(a => a.GetChangeExecutorDictionaryDataAsync(commandArguments, bpmsGuids, objectCode, cancellationToken), cancellationToken);
            }
            // This path uses the injected dictionaryProxy and m_user, so it works whichever
            // constructor built the instance.
            return await GetServiceDictionaryDataAsync(dictionaryProxy, objectCode, null, null, new SerializableStringDictionary(), null, values, cancellationToken);
        }

        /// <summary>
        /// Получает комплект документов из базы данных или из web-сервиса в общем объекте Outcome в терминах справочника/визарда
        /// </summary>
        /// <param name="dictionaryProxy">Адаптер справочника</param>
        /// <param name="objectCode">Код объекта-источника</param>
        /// <param name="spName">Имя процедуры</param>
        /// <param name="spParams">Параметры для процедуры</param>
        /// <param name="objectParameters">Дополнительные параметры открытия формы</param>
        /// <param name="links">Дополнительные ссылки</param>
        /// <param name="values">Набор идентификаторов документов</param>
        /// <returns>Объект outcome с данными результата выполнения</returns>
        public async Task<DocumentListOutcome> GetServiceDictionaryDataAsync(IProxy<DictionaryAdapter> dictionaryProxy, string objectCode, string spName, SerializableStringDictionary spParams,
            SerializableStringDictionary objectParameters, List<string> links, List<string[]> values, CancellationToken cancellationToken)
        {
            // The object initializer sets FilterData's members in place, so FilterData must
            // already be non-null after DictionaryIdentifier is constructed, or this throws a
            // NullReferenceException.
            var identifier = new DictionaryIdentifier
            {
                ObjectCode = objectCode,
                ObjectParameters = objectParameters,
                Links = links,
                FilterData = { SPName = spName, SPInputParams = spParams},
                Values = values
            };

            // The custom procedure is adjusted for the user only when a procedure name is given;
            // with a null or empty name the identifier goes to the load as built.
            if (!string.IsNullOrEmpty(identifier.FilterData.SPName))
            {
                DictHelper.AdjustCustomServProc(identifier, m_user);
            }

            var loadCommandArguments = new CommandArguments(m_user.DataSource);
            var documentListOutcome = await dictionaryProxy.ExecuteAsync(a => a.LoadOutcomeAsync(loadCommandArguments, identifier, cancellationToken), cancellationToken);
            return documentListOutcome;
        }
    }
}
