using System.Windows.Forms;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.Views
{
    /// <summary>
    /// Делегат события изменения узла.
    /// </summary>
    public delegate void NodeHandler(object sender, NavigatorLeaf leaf);

    /// <summary>
    /// Управляет навигацией по серверу.
    /// </summary>
    public interface ISqlAdminNavigatorView
    {
        /// <summary>
        /// Событие перед расширением некоторого узла.
        /// </summary>
        event NodeHandler BeforeNodeExpand;
        /// <summary>
        /// Событие, возникающее при выделении нескольких узлов.
        /// </summary>
        event NodeHandler SelectedNodeChanged;
        
        /// <summary>
        /// Установить объект, позволяющий получить значения параметров задачи
        /// в окне выбора объектов БД.
        /// </summary>
        ArgumentValueGetter ValueGetter { get; set; }
        
        /// <summary>
        /// Инициализирует пользовательский интерфейс.
        /// </summary>
        void InitView();

        /// <summary>
        /// Получение названия сервера для указанного узла.
        /// </summary>
        /// <param name="node">Узел, чправляет навигацией по серверу.</param>
        /// <returns>Сервер, связанный с узлом.</returns>
        string GetNodeServer(object node);

        /// <summary>
        /// Получение названия базы для указанного узла.
        /// </summary>
        /// <param name="node">Узел, чправляет навигацией по серверу.</param>
        /// <returns>База, связанная с узлом.</returns>
        string GetNodeDB(object node);

        /// <summary>
        /// Получение описания активного объекта навигации по серверу.
        /// </summary>
        /// <returns>Описание активного объекта навигации по серверу.</returns>
        NavigatorLeaf GetActiveLeaf();

        /// <summary>
        /// Отображение в пользовательском интерфейсе информации о состоянии объекта сервера.
        /// </summary>
        /// <param name="sender">Объект, вызвавший действие.</param>
        /// <param name="leaf">Легковесное описание узла.</param>
        /// <param name="info">Свойства состояния объекта.</param>
        void ShowNodeInfo(object sender, NavigatorLeaf leaf, object info);

        /// <summary>
        /// Получение родительского узла для указанного уздаж.
        /// </summary>
        /// <param name="childNode">Дочерний узел.</param>
        object GetParentNode(object childNode);

        /// <summary>
        /// Создание описания узла навигации по серверу, используемого для выполнения скриптов или получения свойств объектов.
        /// </summary>
        /// <param name="node">Узел, чправляет навигацией по серверу.</param>
        NavigatorLeaf GetNodeDescription(object node);

        /// <summary>
        /// Проверка на то, загружался ли узел ранее.
        /// </summary>
        /// <param name="node">Проверяемый узел.</param>
        bool IsNodeLoaded(object node);

        /// <summary>
        /// Устанавливает свойство отображения дочерних объектов для указанного объекта навигации по серверу.
        /// </summary>
        /// <param name="node">Узел, чправляет навигацией по серверу.</param>
        /// <param name="expanded">Узел раскрыт.</param>
        void SetNodeExpanded(object node, bool expanded);

        /// <summary>
        /// Переименовывание объекта навигации по серверу.
        /// </summary>
        /// <param name="node">Узел, чправляет навигацией по серверу.</param>
        /// <param name="newName">Новое имя объекта.</param>
        void RenameNode(object node, string newName);

        /// <summary>
        /// Сохранить в отчет об существующих узлах навигации по серверу.
        /// </summary>
        void SaveGridToExcel();

        /// <summary>
        /// Возвращает корневой элемент сервера в навигации по серверу.
        /// </summary>
        object GetRootNode();

        /// <summary>
        ///  Возвращает имя соседнего узла навигации по серверу.
        /// </summary>
        /// <param name="node">Узел, чправляет навигацией по серверу.</param>
        /// <returns>Имя соседнего узла навигации по серверу.</returns>
        string GetNeighbourNodeName(object node);

        /// <summary>
        /// Выделяет указанный узел по параметрам дочернего узла.
        /// </summary>
        /// <param name="node">Узел, чправляет навигацией по серверу.</param>
        /// <param name="name">Имя дочернего узла.</param>
        void SelectChildNode(object node, string name);

        /// <summary>
        /// Содержит ли дочерние элементы.
        /// </summary>
        /// <param name="node">Узел, чправляет навигацией по серверу.</param>
        bool HasNodeItems(object node);

        /// <summary>
        /// Обновлять значение указанного узла навигации по серверу.
        /// </summary>
        /// <param name="node">Узел, чправляет навигацией по серверу.</param>
        void UpdateNode(object node);

        /// <summary>
        /// Определяет, возможность работы с элементом для системы настроек.
        /// </summary>
        /// <param name="key">Тип ключа элемента в Tasks и Audit настройках.</param>
        /// <returns>True - доступно, False - запрещено.</returns>
        bool EnableByKey(string key);
    }
}
