using System;

#pragma warning disable CS8618


namespace Allabex.IDM.Configuration
{
    /// <summary>
    /// Конфигурация IDM
    /// </summary>
    [Serializable]
    public class IdmSettings
    {
        /// <summary>
        /// флаг для разрешения работы всего функционала IDM (включает работу TempLinkCleaner и др.)
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// валидный URL проекта для корректной генерации внешних электронных почтовых ссылок (например, ссылки для пользователей для восстановления с URL-параметрами)
        /// </summary>
        public string BaseUrl { get; set; }

        /// <summary>
        /// время в секундах, которое позволено ждать пользователю над его ошибочными попытками в случае, если их накопилось много
        /// (например, ждать 3 сек перед новой попыткой)
        /// </summary>
        public int AttemptsInSeconds { get; set; }

        /// <summary>
        /// количество итераций, которые можно выполнить в пул через IDM для одного пользователя до отказа.
        /// например, GoToLink или SetNewPassword через IDM
        /// </summary>
        public int AttemptsInIterations { get; set; }

        /// <summary>
        /// количество попыток выполнения действия до наступления времени AttemptsInSeconds
        /// </summary>
        public int AttemptsBeforeDeadline { get; set; }

        /// <summary>
        /// позволяет задавать максимальное количество задач для одного прохода в пул. Влияет на то, каким количеством задач обрабатывает Idm одновременно
        /// </summary>
        public int EventPoolBatchLimit { get; set; }

        /// <summary>
        /// Интервал очистки связок TLINK в минутах
        /// </summary>
        public int TempLinkCleanerInterval { get; set; }

        /// <summary>
        /// Настройки отправки почты
        /// </summary>
        public MailSettings MailSettings { get; set; } = new MailSettings();

        /// <summary>
        /// Интервал синхронизации с ID
        /// </summary>
        public int IdSyncInterval { get; set; }

        /// <summary>
        /// Количество итераций перед которыми необходимо выполнять вызов
        /// когда значение 10 при старте выполняется все задачи потом выполняется еще раз во время выполнения 11,22,33 ит.д.
        /// стандартное количество = 1
        /// </summary>
        public int IterationInterval { get; set; } = 1;

        /// <summary>
        /// Endpoint сервиса восстановления паролей
        /// </summary>
        public string PasswordRecoveryEndpoint { get; set; }

        /// <summary>
        /// Настройки генератора паролей
        /// </summary>
        public PasswordGeneratorSettings PasswordGeneratorSettings { get; set; } = new PasswordGeneratorSettings();

        /// <summary>
        /// Вывод интерфейса открытого API
        /// </summary>
        public bool? OpenAPI { get; set; }

        /// <summary>
        /// Почта куда отправлять сообщения об ошибках
        /// </summary>
        public string[] AlertingEmails { get; set; }

        /// <summary>
        /// если true -> берем логины отладочных пользователей.
        /// они нужны, чтобы видить какие задачи в пуле выполняет пользователь(пользователь резервирует задачу в пуле под этим логином)
        /// </summary>
        public bool UseDebugUsers { get; set; }

        /// <summary>
        /// время суток (например, "03:00"), когда ежедневно проверяются сроки действия паролей; пусто - не проверять
        /// </summary>
        public string ExpiredPasswordReportTime { get; set; }
    }
}
