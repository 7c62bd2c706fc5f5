using Allabex.Core.Exceptions;
using Allabex.MailService.Common.Enums;
using Allabex.WebNext.Core.Models.List;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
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
        /// Expands %app% to the startup path and requires the result to lie inside that path. Null or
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
            string absoluteFilePath = Path.GetFullPath(filePath.Replace("%app%", appStartupPath));
            // The normalized result must lie inside the normalized startup directory.
            string appRootPath = Path.GetFullPath(appStartupPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            bool isAppDirectoryPath = absoluteFilePath.StartsWith(appRootPath, StringComparison.Ordinal);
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
            // block span lines, and the lazy match stops at the first closing tag. Event-handler
            // attributes and script URL schemes are removed as well.
            Regex myRegex = new Regex(@"(\<script(.+?)\</script\>)|(\<style(.+?)\</style\>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Regex handlerRegex = new Regex(@"[\s/]+on\w+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Regex schemeRegex = new Regex(@"(java|vb)script\s*:", RegexOptions.IgnoreCase);
            foreach (var notice in notifications)
            {
                notice.html = myRegex.Replace(notice.html, "");
                notice.html = handlerRegex.Replace(notice.html, " ");
                notice.html = schemeRegex.Replace(notice.html, "");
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
