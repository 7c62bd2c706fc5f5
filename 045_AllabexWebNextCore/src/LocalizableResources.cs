/*
 * Fixed texts are served to the rest of the assembly as get-only static properties, each returning
 * its own string literal, with no state and no lookup by culture, so every read gives the same
 * text. Some texts are composite format strings whose numbered placeholders the caller fills, some
 * carry a marker prefix inside the text itself, and a few identical texts sit under different
 * names. DbmsAuthManager reads its sign-in refusals and its logout text from here.
 */
namespace Allabex.WebNext.Core
{
    /// <summary>
    /// Texts of the web core shown to the user (Russian). Each name tells where the text is used
    /// and what it says.
    /// </summary>
    internal static class LocalizableResources
    {
        /// <summary>
        /// A format string whose placeholders are out of order: {3} comes before {2}, so the fourth
        /// argument lands in the brackets and the third at the end; arguments ("svc", "a.png",
        /// "timeout", "SHA256") give [svc], then [a.png], then [SHA256], then timeout after the
        /// full stop. The #msg# marker belongs to the text and is returned with it.
        /// </summary>
        internal static string ImagesListProvider_GetFileHashAsync__msg_Не_удалось_получить_с_сервиса___0___хэш_файла___1___по_алгоритму___3_____2_ =>
            "#msg#Не удалось получить с сервиса [{0}] хэш файла [{1}] по алгоритму [{3}]. {2}";

        internal static string ImagesListProvider_GetFileActionResult_Файл_повреждён =>
            "Файл повреждён";

        internal static string DesktopController_SaveImage_Ошибка_при_сохранении_картинки_на_сервере_ =>
            "Ошибка при сохранении картинки на сервере.";

        internal static string DesktopController_Rename_Ошибка_при_переименовании_рабочего_стола_ =>
            "Ошибка при переименовании рабочего стола.";

        internal static string DesktopController_GetUsers_Ошибка_назначения_доступа_ =>
            "Ошибка назначения доступа.";

        internal static string DesktopController_ResetUsers_Ошибка_снятия_доступа_ =>
            "Ошибка снятия доступа.";

        internal static string DesktopController_SetOwner_Ошибка_назначения_владельца_ =>
            "Ошибка назначения владельца.";

        internal static string DesktopController_Delete_Ошибка_при_удалении_рабочего_стола_ =>
            "Ошибка при удалении рабочего стола.";

        /// <summary>
        /// One of two texts for GetDesktopList: this one for a user the database does not know, the
        /// next for any other failure there.
        /// </summary>
        internal static string DesktopController_GetDesktopList_Пользователь_не_зарегистрирован_в_указанной_базе_данных_ =>
            "Пользователь не зарегистрирован в указанной базе данных.";

        internal static string DesktopController_GetDesktopList_Ошибка_при_определении_списка_рабочих_столов_ =>
            "Ошибка при определении списка рабочих столов.";

        /// <summary>
        /// Takes three arguments: {0} and {1} are joined by a colon inside one pair of brackets,
        /// and {2} follows the colon after the text, so ("a", "b", "c") reads [a:b] ... c.
        /// </summary>
        internal static string AltDataSourcesController_LoadAdditionalNavigatorTree_Источник___0___1___не_подключен_по_причине___2_ =>
            "Источник [{0}:{1}] не подключен по причине: {2}";

        /// <summary>
        /// Differs from the CPanelController text below only by the final full stop.
        /// </summary>
        internal static string AdminLoginController_Нет_доступа =>
            "Нет доступа";

        /// <summary>
        /// Two texts for one path check: this one for an empty path, the next for a malformed one.
        /// </summary>
        internal static string AdminCP_ValidateNotificationsFilePath_Путь_не_может_быть_пустым_ =>
            "Путь не может быть пустым.";

        internal static string AdminCP_ValidateNotificationsFilePath_Некорректный_путь =>
            "Некорректный путь";

        internal static string CaptchaController_CheckCaptchaResult_Вы_ввели_неверный_код_с_картинки__повторите_процедуру_ =>
            "Вы ввели неверный код с картинки, повторите процедуру.";

        /// <summary>
        /// DbmsAuthManager returns this both for an empty login and for a password the database
        /// refuses, so the user cannot tell the two cases apart.
        /// </summary>
        internal static string DbmsAuthManager_SignInAsync_Неверное_имя_пользователя_или_пароль =>
            "Неверное имя пользователя или пароль.";

        /// <summary>
        /// DbmsAuthManager returns this for SQLSTATE 28000; unlike the text above it has no closing
        /// full stop.
        /// </summary>
        internal static string DbmsAuthManager_SignInAsync_Пользователь_заблокирован =>
            "Пользователь заблокирован";

        internal static string NrdLogController_ServiceModule_Не_удалось_выполнить_операцию_для_всех_объектов__Проверьте_наличие_загруженных_xslt_шаблонов_ =>
            "Не удалось выполнить операцию для всех объектов. Проверьте наличие загруженных xslt шаблонов.";

        internal static string TreeListController_LoadFullTree_Ошибка_получения_данных =>
            "Ошибка получения данных";

        /// <summary>
        /// Same text as UsersTreeListController's below; they are separate properties, so editing
        /// one leaves the other unchanged.
        /// </summary>
        internal static string TreeListController_GetData_Просмотр_в_виде_дерева_недоступен =>
            "Просмотр в виде дерева недоступен";

        internal static string UsersTreeListController_GetData_Просмотр_в_виде_дерева_недоступен =>
            "Просмотр в виде дерева недоступен";

        internal static string UserSettingsController_CheckPermission_Ошибка_доступа =>
            "Ошибка доступа: настройки другого пользователя может менять только администратор.";

        /// <summary>
        /// Named for DefaultAuthManager but also returned by DbmsAuthManager.GetLogoutMessage.
        /// </summary>
        internal static string DefaultAuthManager_GetLogoutMessage_ =>
            "Вы вышли из системы.";

        internal static string LoginManager_LoginUserSessionAsync_Не_удалось_подключиться_к_серверу_кэша =>
            "Не удалось подключиться к серверу кэша";

        /// <summary>
        /// Both postgres cache texts take one argument, placed at the very end.
        /// </summary>
        internal static string PostgresSessionStorage_CheckPostgresClientIdFormat_Ошибка_при_обновлении_колонки_clientid_postgres_базы_кэша__0_ =>
            "Ошибка при обновлении колонки clientid postgres базы кэша {0}";

        internal static string PostgresSessionStorage_CheckPostgresParameters_Ошибка_при_создании_postgres_базы_кэша__0_ =>
            "Ошибка при создании postgres базы кэша {0}";

        /// <summary>
        /// Identical to UserSessionMiddleWare's text near the end of the class, but a separate
        /// property.
        /// </summary>
        internal static string SessionExpiredException_DefaultMessage_Сеанс_работы_был_завершён =>
            "Сеанс работы был завершён";

        internal static string SessionExpiredException_DefaultRecommendation_Для_возобновления_повторите_вход =>
            "Для возобновления повторите вход";

        /// <summary>
        /// The placeholder sits inside escaped double quotes, so the filled-in value is shown
        /// quoted.
        /// </summary>
        internal static string SessionStorageModule_GuardNoSqlCacheManager_Тип_nosql_кэша___0___не_допустим_ =>
            "Тип nosql кэша \"{0}\" не допустим.";

        /// <summary>
        /// Two variants of the cache-type check: this one for a value that is given but not
        /// allowed, the next for no value at all.
        /// </summary>
        internal static string SessionStorageModule_Load_Тип_сессионого_кэша___0___не_допустим__Разрешены_значения_sql_или_nosql_ =>
            "Тип сессионого кэша \"{0}\" не допустим. Разрешены значения sql или nosql.";

        internal static string SessionStorageModule_Load_Тип_сессионого_кэша_не_определен__Разрешены_значения_sql_или_nosql_ =>
            "Тип сессионого кэша не определен. Разрешены значения sql или nosql.";

        internal static string ScreenshotServiceProvider_SendImage_Не_указан_адрес_сервиса_скриншотов =>
            "Не указан адрес сервиса скриншотов";

        /// <summary>
        /// The five SignInError texts make up one error page: title, header, an upper and a lower
        /// description, and the retry button label.
        /// </summary>
        internal static string SignInError_Title => "Ошибка входа";

        internal static string SignInError_Header => "Не удалось выполнить вход";

        internal static string SignInError_UpperDesc => "При входе в систему произошла ошибка.";

        internal static string SignInError_LowerDesc => "Повторите вход или обратитесь к администратору.";

        internal static string SignInError_RetryButton => "Повторить вход";

        internal static string UserSessionMiddleWare_Invoke_Для_продолжения_необходимо_обновить_страницу =>
            "Для продолжения необходимо обновить страницу";

        internal static string UserSessionMiddleWare_Invoke_Сеанс_работы_был_завершён =>
            "Сеанс работы был завершён";
    

        internal static string WebConfigureOpenIdConnectOptions_OnAuthenticationFailed_Некорректная_конфигурация_клиента =>
            "Некорректная конфигурация клиента";

        internal static string WebConfigureOpenIdConnectOptions_OnTicketReceived_Ошибка_входа__Обратитесь_к_администратору_комплекса =>
            "Ошибка входа. Обратитесь к администратору комплекса";

        internal static string OpenIdConnectController_SignIn_Не_удалось_установить_доверие_для_защищенного_канала_SSL_ =>
            "Не удалось установить доверие для защищенного канала SSL.";

        internal static string OpenIdConnectController_SignIn_Сервис_аутентификации_недоступен_ =>
            "Сервис аутентификации недоступен.";

        internal static string OpenIdConnectController_SignIn_Ошибка_получения_метаданных_сервиса_аутентификации_ =>
            "Ошибка получения метаданных сервиса аутентификации.";

        internal static string CPanelController_Нет_доступа_ =>
            "Нет доступа.";

        /// <summary>
        /// The #err# marker is part of the returned text. The same text is repeated for DeleteNews
        /// as its own property.
        /// </summary>
        internal static string CPanelController_CreateNews__err_Не_задана_конфигурация_новостного_аккаунта =>
            "#err#Не задана конфигурация новостного аккаунта";

        internal static string CPanelController_CreateNews__err_Ошибка_сохранения_новости =>
            "#err#Ошибка сохранения новости";

        internal static string CPanelController_DeleteNews__err_Не_задана_конфигурация_новостного_аккаунта =>
            "#err#Не задана конфигурация новостного аккаунта";

        internal static string CPanelController_DeleteNews__err_Ошибка_удаления_новости =>
            "#err#Ошибка удаления новости";

        internal static string CPanelController_GetErrorInfo__err_Ошибка_поиска_ошибки =>
            "#err#Ошибка поиска ошибки";

        internal static string CPanelController_SaveConfig__err_Нет_доступа_на_запись_файла_конфигурации_ =>
            "#err#Нет доступа на запись файла конфигурации.";

        internal static string CPanelController_SaveConfig__err_Ошибка_сохранения_конфигурации_сервера =>
            "#err#Ошибка сохранения конфигурации сервера";

        /// <summary>
        /// Unlike the other SaveConfig texts it carries no #err# prefix.
        /// </summary>
        internal static string CPanelController_SaveConfig_Установите_параметры_доступа__разрешающие_запись =>
            "Установите параметры доступа, разрешающие запись";

        internal static string CPanelController_SaveDBNewsAccount__err_Ошибка_сохранения_новостого_аккаунта =>
            "#err#Ошибка сохранения новостого аккаунта";

        /// <summary>
        /// The class's last text, again with the #err# prefix in the text itself.
        /// </summary>
        internal static string CPanelController_SaveNotifications__err_Ошибка_сохранения_уведомлений =>
            "#err#Ошибка сохранения уведомлений";
    }
}
