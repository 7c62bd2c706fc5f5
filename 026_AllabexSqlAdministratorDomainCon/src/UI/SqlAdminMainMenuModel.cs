using System.Collections.Generic;

using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.ServiceHelper;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;
using System.IO;

namespace Allabex.SqlAdministrator.DomainControllers.UI
{
    /// <summary>
    /// Модель главного меню.
    /// </summary>
    public class SqlAdminMainMenuModel
    {
        /// <summary>
        /// Запрос по типу элемента
        /// </summary>
        /// <param name="nodeType">Тип ноды.</param>
        /// <param name="dbName">Имя базы данных.</param>
        /// <returns>Общая информация о ноде.</returns>
        public static ILeaf GetTypeItems(SqlAdminNodeType nodeType, string dbName)
        {
            var strNodeType = nodeType.ToString();
            // Whether the server runs as local gateway is sent along, so the returned menu may
            // differ by server type.
            var isLocal = SQLAdminSettings.Instance.ServerType == ServerType.LocalGateway;
            var arguments = CommandArgumentsBuilder.Create(strNodeType, dbName, isLocal);
            return DomainProxy<ILeaf>.ExecuteCommand(
                new DomainCommand<ILeaf>(new SqlAdminMainMenuHelper().GetItemMenu), arguments);
        }

        /// <summary>
        /// Кеш меню узлов.
        /// </summary>
        private readonly Dictionary<string, ILeaf> m_nodeCache = new Dictionary<string, ILeaf>();

        /// <summary>
        /// Добавление ноды в кеш.
        /// </summary>
        /// <param name="nodeType">Тип ноды.</param>
        /// <param name="dbName">Имя базы данных.</param>
        public ILeaf GetNodeMenu(SqlAdminNodeType nodeType, string dbName)
        {
            // Key is the node type followed by the database name, e.g. Users and master give
            // "Usersmaster".
            var cacheKey = string.Format("{0}{1}", nodeType, dbName);
            // Items are always fetched from the service; the cache is written but not read here,
            // so each call costs a round trip.
            var nodeItems = GetTypeItems(nodeType, dbName);
            m_nodeCache[cacheKey] = nodeItems;
            return nodeItems;
        }

    }
}
