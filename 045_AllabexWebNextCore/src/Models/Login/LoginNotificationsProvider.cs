/*
 * Reads and writes login notifications kept in the file given by
 * AdminCP.GetNotificationsFullFilePath. The file may hold a JSON array or plain legacy HTML;
 * GetLoginInfoTextAsync passes non-JSON text through, and for JSON parses it with Newtonsoft as
 * WarningMessages, drops messages outside their date window for non-admins, and reserializes.
 * GetLoginNotifications then deserializes that text with System.Text.Json into LoginNotification
 * objects. Missing files and failures on read paths give an empty result, and
 * SaveLoginNotifications overwrites the whole file.
 */
using Allabex.Core.Serialization.Json;
using Allabex.WebNext.Core.Models.CPanel;
using Allabex.WebNext.Core.Types;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Text.Json;

namespace Allabex.WebNext.Core.Models.Login
{
    public class LoginNotificationsProvider
    {
        private readonly ILogger m_logger;

        public LoginNotificationsProvider(ILogger logger)
        {
            m_logger = logger;
        }

        /// <summary>
        /// Метод оставлен для обратной совместимости
        /// </summary>
        public Task<List<LoginNotification>> GetLoginNotifications(CancellationToken cancellationToken = default)
        {
            return GetLoginNotifications(false, cancellationToken);
        }

        public async Task<List<LoginNotification>> GetLoginNotifications(bool isAdmin, CancellationToken cancellationToken = default)
        {
            var result = await GetLoginInfoTextAsync(isAdmin, cancellationToken);

            // A missing or empty file gives an empty list instead of a deserialization error.
            if (string.IsNullOrEmpty(result))
                return new List<LoginNotification>();

            try
            {
                // Text that is not a JSON array, including legacy HTML passed through, throws here
                // and is turned into an empty list after logging.
                var data = System.Text.Json.JsonSerializer.Deserialize<List<LoginNotification>>(result);
                return data;
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex.Message);
                return new List<LoginNotification>();
            }
        }

        public bool SaveLoginNotifications(List<LoginNotification> data)
        {
            try
            {
                // The whole file is replaced with the serialized list as UTF-8; any exception is
                // logged and reported as false.
                var fileName = AdminCP.GetNotificationsFullFilePath();
                var newText = System.Text.Json.JsonSerializer.Serialize(data);
                File.WriteAllText(fileName, newText, Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex.Message);
                return false;
            }
        }

        private async Task<string> GetLoginInfoTextAsync(bool isAdmin = false, CancellationToken cancellationToken = default)
        {
            var warningText = string.Empty;

            var path = AdminCP.GetNotificationsFullFilePath();

            if (!File.Exists(path))
            {
                return warningText;
            }

            warningText = await File.ReadAllTextAsync(path, Encoding.UTF8, cancellationToken);

            // Only text whose first character is '[' is treated as JSON; leading whitespace
            // therefore counts as legacy HTML.
            if (!warningText.StartsWith('['))
                return warningText;// В старом сообщении лежал только HTML, просто показываем его

            //****** в файле могут лежать старые предупреждения, оставленные в формате htm. 
            //****** Необходимо проверить, что в содержимом лежит JSON, если нет - просто вернуть htm
            try
            {
                var packData = JsonConvert.DeserializeObject(warningText, typeof(List<WarningMessages>));
                 
                if (packData is List<WarningMessages> messageWarning)
                {
                    if (!isAdmin)
                    {
                        // отсеиваем неактуальные сообщения
                        for (var i = 0; i < messageWarning.Count; i++)
                        {
                            var msg = messageWarning[i];
                            // Null dates leave that side of the window open, and both bounds are
                            // strict, so a message whose dateBegin equals the current time is
                            // removed.
                            if ((!msg.dateBegin.HasValue || msg.dateBegin < DateTime.Now) && (!msg.dateEnd.HasValue || msg.dateEnd > DateTime.Now))
                            {
                            }
                            else
                            {
                                // The post-decrement keeps the index on the element that shifted
                                // into the removed slot: for [expired, current] the loop removes
                                // index 0, then checks current at index 0 again.
                                messageWarning.RemoveAt(i--);
                            }
                        }
                    }
                    warningText = messageWarning.JsonSerialize();
                } 
            }
            catch (Exception e)
            {
                // A parse failure returns an empty string, so callers see no notifications rather
                // than broken JSON.
                m_logger.LogWarning(e, $"Ошибка обработки уведомления логина");
                return string.Empty;
            }

            return warningText;
        }
    }
}
