/*
 * Builds the menu trees the client shows: a main menu with service, node and help submenus, and,
 * for each navigator node kind, the commands that fill the node submenu. Each command is a
 * MenuLeaf whose key is the last segment of the plug-in's type name and whose third value joins
 * that type name with the plug-in assembly suffix. GetSqlServerMenu and GetSSASMenu differ only in
 * whether the SQL console item is offered. GetItemMenu parses a SqlAdminNodeType name and fills a
 * NODE item from NodeItems. No method keeps state, so calls may come in any order.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;

namespace Allabex.SqlAdministrator.DomainObjects
{
    /// <summary>
    /// The menus of the administrator, run by DomainProxy for the menu model: the main menu of
    /// the server type and the commands of each kind of navigator node, each a plug-in of
    /// Allabex.SqlAdministrator.Plugins.dll.
    /// </summary>
    public class SqlAdminMainMenuHelper
    {
        /// <summary>
        /// Appended to every plug-in type name, so a MenuLeaf's third value reads as the type name,
        /// an @ and the assembly file name.
        /// </summary>
        private const string PLUGINS = "@Allabex.SqlAdministrator.Plugins.dll";
        /// <summary>
        /// Namespace prefixes of the plug-in types for node commands, service commands and toolbar
        /// commands. The Users menu borrows two types from the toolbar namespace.
        /// </summary>
        private const string NODE = "Allabex.SqlAdministrator.Plugins.Menu.Node.";
        private const string SERVICE = "Allabex.SqlAdministrator.Plugins.Menu.Service.";
        private const string TOOLBAR = "Allabex.SqlAdministrator.Plugins.Toolbar.";

        /// <summary>
        /// The key is the text after the last dot. For example, SERVICE + "Logout" gives the key
        /// "Logout" and the plug-in value SERVICE + "Logout" + PLUGINS. A name with no dot makes
        /// LastIndexOf return -1, so the whole name becomes the key.
        /// </summary>
        private static MenuLeaf Item(string caption, string plugin)
        {
            return new MenuLeaf(plugin.Substring(plugin.LastIndexOf('.') + 1), caption, plugin + PLUGINS);
        }

        /// <summary>
        /// Marks the item as the menu's default. Each list in NodeItems uses it at most once, on
        /// the node's main action, such as EditUser for Users.
        /// </summary>
        private static MenuLeaf Default(string caption, string plugin)
        {
            var item = Item(caption, plugin);
            item.DefaultItem = true;
            return item;
        }

        /// <summary>
        /// Sets BeginGroup and returns the same instance so it can wrap Item inline. In the lists
        /// it starts a new block of commands.
        /// </summary>
        private static MenuLeaf Group(MenuLeaf item)
        {
            item.BeginGroup = true;
            return item;
        }

        /// <summary>
        /// The SERVICE and HELP submenus get a null plug-in value and only hold items. sqlServer
        /// decides whether the SQL console is the first service item; without it the network
        /// utility comes first.
        /// </summary>
        private static ITreeStruct<ILeaf> MainMenu(bool sqlServer)
        {
            var service = new MenuLeaf("SERVICE", "Сервис", null);
            if (sqlServer)
                service.Items.Add(Item("Консоль SQL", SERVICE + "RunSQLConsole"));
            service.Items.Add(Item("Сетевая утилита сервера", SERVICE + "RunSvrnetcn"));
            service.Items.Add(Item("Журнал приложения", SERVICE + "ShowAppLog"));
            // Starts a new group with the change-user item, so it and the exit item stand apart
            // from the tools above them.
            service.Items.Add(Group(Item("Сменить пользователя", SERVICE + "Restart")));
            service.Items.Add(Item("Выход", SERVICE + "Logout"));

            var help = new MenuLeaf("HELP", "Справка", null);
            help.Items.Add(Item("Справка", "Allabex.SqlAdministrator.Plugins.Menu.Help.HelpContext"));

            // The order of Items is the order of the top-level menus: service, then node, then
            // help.
            var menu = new TreeStructure();
            menu.Items.Add(service);
            // The node menu: the commands of the selected navigator node are put here.
            menu.Items.Add(new MenuLeaf("NODE", "Объект", null));
            menu.Items.Add(help);
            return menu;
        }

        /// <summary>
        /// The arguments are ignored, and every call builds a new tree.
        /// </summary>
        public ITreeStruct<ILeaf> GetSqlServerMenu(CommandArguments arguments)
        {
            return MainMenu(true);
        }

        /// <summary>
        /// Same as GetSqlServerMenu, but without the SQL console item.
        /// </summary>
        public ITreeStruct<ILeaf> GetSSASMenu(CommandArguments arguments)
        {
            return MainMenu(false);
        }

        /// <summary>
        /// The commands of a kind of navigator node (first argument, the name of a
        /// <see cref="SqlAdminNodeType"/>) as the items of one menu item.
        /// </summary>
        public ILeaf GetItemMenu(CommandArguments arguments)
        {
            // Arguments[0] must be a string that exactly names a SqlAdminNodeType member. An
            // unknown name makes Enum.Parse throw, and a non-string fails the cast; neither gives
            // an empty menu. For example, "Users" yields a NODE item holding 16 commands.
            var nodeType = (SqlAdminNodeType)Enum.Parse(typeof(SqlAdminNodeType), (string)arguments.Arguments[0]);
            // Uses the same key and caption as the NODE item that MainMenu builds.
            var menu = new MenuLeaf("NODE", "Объект", null);
            foreach (var item in NodeItems(nodeType))
                menu.Items.Add(item);
            return menu;
        }

        /// <summary>
        /// Returns a new array for each call. Kinds that share a case, such as DataBase and
        /// Database or Job and GIT_JOBS, get identical commands. Kinds with no case, such as
        /// DbTable, SsasCubes or the PostgreSQL and Oracle kinds, get an empty array, so
        /// GetItemMenu returns an empty NODE item.
        /// </summary>
        private static IEnumerable<MenuLeaf> NodeItems(SqlAdminNodeType nodeType)
        {
            switch (nodeType)
            {
                case SqlAdminNodeType.Instance:
                case SqlAdminNodeType.Server:
                    // Server properties is the default command for both server kinds.
                    return new[] { Default("Свойства сервера", NODE + "ServerProperties"), Item("Обновить", NODE + "RefreshNode") };
                // The databases folder has no default item; Group sets Refresh apart from the
                // three ways of adding a database.
                case SqlAdminNodeType.SqlBasesFolder:
                    return new[]
                    {
                        Item("Создать базу данных", NODE + "NewDataBase"), Item("Подключить базу данных", NODE + "AttachDataBase"),
                        Item("Восстановить базу данных", NODE + "RestoreDataBase"), Group(Item("Обновить", NODE + "RefreshNode"))
                    };
                // The longest list. Group splits it into blocks: backup and restore, then rename,
                // detach and delete, then checks, repair and maintenance, then connections and
                // users, then base profiles, then refresh.
                case SqlAdminNodeType.DataBase:
                case SqlAdminNodeType.Database:
                    return new[]
                    {
                        Item("Резервная копия", NODE + "BackUpDataBase"), Item("История резервных копий", NODE + "HistoryBackUpDataBase"),
                        Item("Восстановить базу данных", NODE + "RestoreDataBase"), Item("Копия для тестирования", NODE + "CopyDataBase"),
                        Group(Item("Переименовать", NODE + "RenameDataBase")), Item("Отключить", NODE + "DetachDataBase"),
                        Item("Удалить", NODE + "DeleteDataBase"),
                        Group(Item("Проверить базу данных", NODE + "CheckDataBase")), Item("Проверить таблицы", NODE + "CheckTable"),
                        Item("Ремонт базы данных", NODE + "RepairDataBase"), Item("Ремонт таблиц", NODE + "RepairTable"),
                        Item("Переиндексация", NODE + "ReIndexationDataBase"), Item("Дефрагментация индексов", NODE + "IndexDefragmentation"),
                        Item("Сжать базу данных", NODE + "TruncationDataBase"),
                        Group(Item("Подключения", NODE + "ConnectionPool")), Item("Кэши пользователей", NODE + "ShowUserCaches"),
                        Item("Восстановить пользователей", NODE + "RestoreUsers"), Item("Настройки комплексов", NODE + "ComplexSettings"),
                        Group(Item("Экспорт базовых профилей", NODE + "ProfileExportBase")), Item("Импорт базовых профилей", NODE + "ProfileImportBase"),
                        Item("Удалить базовые профили", NODE + "ProfileDeleteBase"), Item("Удалить все профили", NODE + "ProfileDeleteAll"),
                        Group(Item("Обновить", NODE + "RefreshNode"))
                    };
                // ShowUserJournal and ShowUserGenerateWizard use the TOOLBAR prefix rather than
                // NODE, so their plug-in values point at toolbar types.
                case SqlAdminNodeType.Users:
                    return new[]
                    {
                        Item("Создать пользователя", NODE + "CreateUser"), Default("Изменить пользователя", NODE + "EditUser"),
                        Item("Удалить пользователя", NODE + "DeleteUser"), Item("Восстановить пользователя", NODE + "RestoreUser"),
                        Item("Группы пользователя", NODE + "ShowUserGroups"), Item("Журнал пользователя", TOOLBAR + "ShowUserJournal"),
                        Group(Item("Импорт пользователей", NODE + "ImportUsers")), Item("Создание пользователей", TOOLBAR + "ShowUserGenerateWizard"),
                        Item("Перенос пользователей", NODE + "MigrateUsers"),
                        Group(Item("Профиль в базовый", NODE + "ProfileAddToBase")), Item("Профиль из базового", NODE + "ProfileCloneBase"),
                        Item("Копировать профиль", NODE + "ProfileCopyFrom"), Item("Копировать в базовый", NODE + "ProfileCopyToBase"),
                        Item("Удалить профиль", NODE + "ProfileDelete"),
                        Group(Item("Выгрузить в Excel", NODE + "GridToExcel")), Item("Обновить", NODE + "RefreshNode")
                    };
                // Logins nodes carry the group commands, with EditGroup as the default.
                case SqlAdminNodeType.Logins:
                    return new[]
                    {
                        Item("Создать группу", NODE + "CreateGroup"), Default("Изменить группу", NODE + "EditGroup"),
                        Item("Удалить группу", NODE + "DeleteGroup"), Item("Пользователи группы", NODE + "ShowUsersInGroup"),
                        Item("Дерево групп", NODE + "TreeGroups"), Group(Item("Выгрузить в Excel", NODE + "GridToExcel")),
                        Item("Обновить", NODE + "RefreshNode")
                    };
                // Both job kinds share this list, with EditJob as the default.
                case SqlAdminNodeType.Job:
                case SqlAdminNodeType.GIT_JOBS:
                    return new[]
                    {
                        Item("Создать задание", NODE + "AddJob"), Default("Изменить задание", NODE + "EditJob"),
                        Item("Удалить задание", NODE + "DeleteJob"), Item("Запустить задание", NODE + "RunJob"),
                        Item("История задания", NODE + "ShowJobHistory"), Item("Очистить историю", NODE + "ClearJobHistory"),
                        Group(Item("Обновить", NODE + "RefreshNode"))
                    };
                // EditReportServer is the default, and Refresh starts its own group.
                case SqlAdminNodeType.ReportServers:
                    return new[]
                    {
                        Item("Создать сервер отчетов", NODE + "CreateReportServer"), Default("Изменить сервер отчетов", NODE + "EditReportServer"),
                        Item("Удалить сервер отчетов", NODE + "DeleteReportServer"), Group(Item("Обновить", NODE + "RefreshNode"))
                    };
                // The folder kind and the single server kind get the same messaging-server
                // commands.
                case SqlAdminNodeType.MessagingServers:
                case SqlAdminNodeType.MessageServer:
                    return new[]
                    {
                        Item("Создать сервер сообщений", NODE + "CreateMessagingServer"), Default("Настроить сервер сообщений", NODE + "ConfigureMessagingServer"),
                        Item("Подключить сервер сообщений", NODE + "ConnectMessagingServer"), Item("Отключить сервер сообщений", NODE + "DisconnectMessagingServer"),
                        Group(Item("Обновить", NODE + "RefreshNode"))
                    };
                // No default item for the primary store.
                case SqlAdminNodeType.PrimaryStore:
                    return new[]
                    {
                        Item("Создать хранилище", NODE + "CreatePrimaryStore"), Item("Удалить хранилище", NODE + "DeletePrimaryStore"),
                        Group(Item("Обновить", NODE + "RefreshNode"))
                    };
                // Both audit kinds share enable and disable, with no default and no refresh item.
                case SqlAdminNodeType.AuditFolder:
                case SqlAdminNodeType.AuditProperties:
                    return new[] { Item("Включить аудит", NODE + "AuditEnable"), Item("Выключить аудит", NODE + "AuditDisable") };
                // Unblocking the selected row is the default action for blocked logins.
                case SqlAdminNodeType.AuditBlockedLogins:
                    return new[]
                    {
                        Default("Разблокировать", NODE + "AuditUnblockUser"),
                        Item("Заблокировать вход", NODE + "AuditBlockCurrentLogin"), Item("Разблокировать вход", NODE + "AuditUnblockCurrentLogin"),
                        Item("Заблокировать пользователя", NODE + "AuditBlockCurrentUser"), Item("Разблокировать пользователя", NODE + "AuditUnblockCurrentUser")
                    };
                // Ssas and its folder share properties and restore. SsasDatabase and SsasRoles
                // each get one command, and SsasDbFolder falls to the empty default.
                case SqlAdminNodeType.Ssas:
                case SqlAdminNodeType.SsasServerFolder:
                    return new[] { Default("Свойства", NODE + "SSASProperties"), Item("Восстановить базу данных", NODE + "SSASRestoreBD") };
                case SqlAdminNodeType.SsasDatabase:
                    return new[] { Item("Резервная копия", NODE + "SSASBackupBD") };
                case SqlAdminNodeType.SsasRoles:
                    return new[] { Item("Добавить роль", NODE + "SSASAddRole") };
                // An empty array, never null, so GetItemMenu's loop simply adds nothing.
                default:
                    return new MenuLeaf[0];
            }
        }
    }
}
