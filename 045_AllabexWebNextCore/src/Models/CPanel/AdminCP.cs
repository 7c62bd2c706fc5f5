using Allabex.Core.Exceptions;
using Allabex.MailService.Common.Enums;
using Allabex.WebNext.Core.Models.List;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using static Allabex.Core.ApplicationContext;
using static Allabex.Core.Configuration.CustomSettings<Allabex.Core.Configuration.SystemSettings, Allabex.Core.Configuration.PlatformConfigSection>;
using Allabex.WebNext.Core.Models.Login;
using Allabex.Core.DomainObjects.MailManager;

namespace Allabex.WebNext.Core.Models.CPanel
{
    public static class AdminCP
    {
        public const string SESSION_STORAGE_ACCESS_TOKEN_KEY = "AdminKey";

        /// <summary>
        /// Expands %app% to the startup path and requires the result to contain that path. Null or
        /// empty input throws.
        /// </summary>
        public static string ValidateNotificationsFilePath(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new SoftException(LocalizableResources.AdminCP_ValidateNotificationsFilePath_Путь_не_может_быть_пустым_);
            }

            string appStartupPath = Current.StartupPath;
            if (appStartupPath == null)
            {
                // Мы не ожидаем этой ошибки, но лучше предусмотреть на всякий случай
                throw new SoftException(LocalizableResources.AdminCP_ValidateNotificationsFilePath_Некорректный_путь);
            }

            // For example, "%app%/notes.json" with a startup path of "/srv/site" gives
            // "/srv/site/notes.json".
            string absoluteFilePath = filePath.Replace("%app%", appStartupPath);
            // This is a substring test, so the startup path may appear anywhere in the result.
            bool isAppDirectoryPath = absoluteFilePath.Contains(appStartupPath);
            if (!isAppDirectoryPath)
            {
                throw new SoftException(LocalizableResources.AdminCP_ValidateNotificationsFilePath_Некорректный_путь);
            }

            return absoluteFilePath;
        }

        public static string GetNotificationsFullFilePath()
        {
            string filePath = Config.WarningMessageFile;
            return ValidateNotificationsFilePath(filePath);
        }

        public static void RemoveXssFromNotifications(List<LoginNotification> notifications)
        {
            // Removes whole script and style blocks, including their content. Singleline lets a
            // block span lines, and the lazy match stops at the first closing tag.
            Regex myRegex = new Regex(@"(\<script(.+?)\</script\>)|(\<style(.+?)\</style\>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            foreach (var notice in notifications)
            {
                notice.html = myRegex.Replace(notice.html, "");
            }
        }

        public static List<LoginNews> ConvertMailOutcomeToNews(MailGroupOutcome outcome)
        {
            // Only MessageEmail items become news. Convert.ToInt32 throws if an ID is not numeric
            // or is out of int range.
            return outcome.Messages.Where(email => email.Type == EmailType.MessageEmail)
                .Select(email => new LoginNews
                {
                    id = Convert.ToInt32(email.ID),
                    date = email.Date,
                    body = email.Body,
                    theme = email.Theme,
                    state = email.State,
                })
                .ToList();
        }
    }
}
