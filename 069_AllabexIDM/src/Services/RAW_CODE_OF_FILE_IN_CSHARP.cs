/*
 * Runs IDM background work and its supporting pieces inside an ASP.NET Core host. One hosted
 * service hands the host's stopping token and a health check to the injected IIdmService. A second
 * hosted service waits until a configured time of day, then asks that service once every 24 hours
 * to process users with expired passwords, and records the outcome in a health check. MailClient
 * builds a MailKit SMTP client from MailSettings to test connectivity or to send HTML mail with
 * attachments. PasswordGenerator creates and checks passwords by character category, and the
 * remaining types are a status endpoint, settings and request-tracking models read from data rows.
 */
using Allabex.IDM.Exceptions;
using Allabex.IDM.HealthCheck;
using Allabex.IDM.Configuration;
using Allabex.IDM.Services;
using Allabex.IDM.Utils;
using Allabex.Scim.Common;
using Microsoft.Extensions.Hosting;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using System.Data;
using System.Net;
using MimeKit;
using System.IO;
using Microsoft.AspNetCore.Http;
using MailKit.Net.Smtp;
using MailKit.Net.Proxy;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc;
using IdentityModel;

namespace Allabex.IDM.Services
{
    /// <summary>
    /// Adapts IIdmService to the hosted-service lifecycle, so the service's own start task becomes
    /// the background task the host awaits.
    /// </summary>
    public class IdmHostedService : BackgroundService
    {
        private readonly IIdmService m_idmService;
        private readonly IdmServiceHealthCheck m_healthCheck;


        public IdmHostedService(IIdmService serviceProvider, IdmServiceHealthCheck healthCheck)
        {
            m_idmService = serviceProvider;
            m_healthCheck = healthCheck;
        }
        /// <summary>
        /// The task is returned without awaiting, so the host sees its completion or failure
        /// directly; the health check is passed in so the service can report its own state.
        /// </summary>
        protected override Task ExecuteAsync(CancellationToken stoppingToken)
        {
            return m_idmService.StartAsync(m_healthCheck, stoppingToken);
        }

        /// <summary>
        /// The IDM service is stopped first, while stoppingToken is still uncancelled;
        /// base.StopAsync then cancels that token and waits for ExecuteAsync to end or for the
        /// host's shutdown token.
        /// </summary>
        public override async Task StopAsync(CancellationToken cancellationToken)
        {
            await m_idmService.StopAsync(cancellationToken);
            await base.StopAsync(cancellationToken);
        }
    }
}

namespace Allabex.IDM.Services.HostedServices
{
    public class ExpiredPasswordTrackerHostedService : BackgroundService
    {
        private readonly IIdmService m_idmService;
        private readonly IConfiguration m_configuration;
        private readonly ExpiredPasswordTrackerHealthCheck m_healthCheck;
        private readonly ILogger<ExpiredPasswordTrackerHostedService> m_logger;

        /// <summary>
        /// Minutes per day, used to wrap the first wait past midnight.
        /// </summary>
        private const int H24_IN_MIN = 1440; // 24 часа = 1440 минут
        /// <summary>
        /// Milliseconds per day; the value fits in an int, so Task.Delay(int) accepts it.
        /// </summary>
        private const int H24_IN_MIL_SEC = 86400000; // 24 часа = 86400000 мсек (1000 мсек * 60 * 60 * 24 = 86400000)

        public ExpiredPasswordTrackerHostedService(IIdmService idmService, IConfiguration configuration, ExpiredPasswordTrackerHealthCheck healthCheck, ILogger<ExpiredPasswordTrackerHostedService> logger)
        {
            m_idmService = idmService;
            m_configuration = configuration;
            m_healthCheck = healthCheck;
            m_logger = logger;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // When the IdmService section or ExpiredPasswordReportTime is absent, the method
            // returns at once, so no report ever runs and the health check keeps its default
            // status.
            IdmSettings settings = m_configuration.GetSection("IdmService").Get<IdmSettings>();
            if (string.IsNullOrEmpty(settings?.ExpiredPasswordReportTime))
            {
                return;
            }

            // Only the hour and minute of the parsed value are used; a value DateTime.Parse cannot
            // read throws and ends this background task.
            DateTime reportTime = DateTime.Parse(settings.ExpiredPasswordReportTime);
            // Both the report time and the current time are counted in minutes since local
            // midnight, so seconds are ignored.
            int nextRunTime = (reportTime.Hour * 60) + reportTime.Minute;
            int now = (DateTime.Now.Hour * 60) + DateTime.Now.Minute;

            // до следующей отправки
            int waitTime = nextRunTime >= now ? nextRunTime - now : H24_IN_MIN - now + nextRunTime;
            // Example: a report time of 02:00 gives 120 and a current time of 23:30 gives 1410, so
            // the wait is 1440 - 1410 + 120 = 150 minutes. Equal values give a wait of zero and an
            // immediate first run. Cancelling during this delay throws and ends the method.
            await Task.Delay(waitTime * 60000, stoppingToken);
            while (!stoppingToken.IsCancellationRequested)
            {
                if (stoppingToken.IsCancellationRequested)
                {
                    return;
                }

                // While the IDM service is not initialized, that day's run is skipped and the
                // health status is left as it was.
                if (m_idmService.Initialized)
                {
                    try
                    {
                        await m_idmService.GetUsersWithExpiredPwdAsync(stoppingToken);
                        // Healthy is set only after a complete run; any exception marks the check
                        // Unhealthy and is logged, and the loop still goes on to the next day.
                        m_healthCheck.HealthStatus = Microsoft.Extensions.Diagnostics.HealthChecks.HealthStatus.Healthy;
                    }
                    catch (Exception ex)
                    {
                        m_healthCheck.HealthStatus = Microsoft.Extensions.Diagnostics.HealthChecks.HealthStatus.Unhealthy;
                        m_logger.LogError(ex, "[IDM.ExpiredPasswordTracker] Ошибка при обновление информации о сроках действия паролей");
                    }
                }

                // The 24-hour delay starts when a run ends, so each run begins later in the day by
                // the length of the previous one; stopping the host cancels this delay.
                await Task.Delay(H24_IN_MIL_SEC, stoppingToken);
            }
        }
    }
}

namespace Allabex.IDM.Model
{
    /// <summary>
    /// Describes one queued SCIM request read from a data row; the row constructor never sets
    /// Status, so it keeps its default of none.
    /// </summary>
    public class EventInfo
    {
        public int Link { get; set; }
        public IdmEventType EventType { get; set; }
        public string ScimUrl { get; set; }
        public RequestStatus Status { get; set; }
        public RequestStatus LastStatus { get; set; }
        public string ErrorMsg { get; set; }
        public User User { get; set; }
        public string EventTypeName { get; set; }

        /// <summary>
        /// Expects the columns link, url, events and last_status; a missing column makes the
        /// DataRow indexer throw.
        /// </summary>
        public EventInfo(DataRow row)
        {
            // A link that cannot be converted becomes 0.
            Link = Allabex.Utilities.Utils.TryToInt(row["link"], out int i) ? i : 0;
            ScimUrl = row["url"].ToString();
            EventTypeName = row["events"].ToString();

            // Event names match IdmEventType case-insensitively, and text that does not parse
            // becomes unknown; EventTypeName keeps the raw text either way.
            EventType = Enum.TryParse(typeof(IdmEventType), row["events"].ToString(), true, out object val) ? (IdmEventType)val : IdmEventType.unknown;

            // A last_status of 503 becomes RequestStatus.error, while a non-number or an undefined
            // code such as 404 leaves LastStatus at none.
            if (int.TryParse(row["last_status"].ToString(), out int num) && Enum.IsDefined(typeof(RequestStatus), num))
            {
                LastStatus = (RequestStatus)num;
            }

            User = IdmUtils.ToDao(row);
        }
        public EventInfo() {}
    }
}

namespace Allabex.IDM.Model
{
    /// <summary>
    /// Each call creates, connects, uses and disconnects its own SmtpClient, so no connection is
    /// shared between calls.
    /// </summary>
    public class MailClient
    {
        private readonly MailSettings m_mailSettings;
        private readonly ILogger<IdmService> m_logger;
        /// <summary>
        /// Sender address used when MailSettings has no Login.
        /// </summary>
        private const string MAIL_FROM = "noreply@IDMService";

        public MailClient(MailSettings mailSettings, ILogger<IdmService> logger)
        {
            m_mailSettings = mailSettings;
            m_logger = logger;
        }


        /// <summary>
        /// Проверяет соединение с сервером smtp и авторизовывается на нем
        /// </summary>
        /// <param name="timeout">Время в мсек после которого метод вернет <see langword="false"/>.<br/>По умолчанию 60000 мсек</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns>Результат проверки</returns>
        public async Task<bool> CheckConnection(int timeout = 60000, CancellationToken cancellationToken = default)
        {
            using CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            try
            {
                // The linked source cancels on whichever comes first, the caller's token or the
                // timeout; with the default of 60000, a server that does not answer within a
                // minute yields false.
                cts.CancelAfter(timeout);
                using var client = CreateSmtpClientInner();
                await client.ConnectAsync(m_mailSettings.Host, m_mailSettings.Port, m_mailSettings.SecureSocketOptions, cts.Token);
                // Authentication is attempted only when it is enabled and a login is present; an
                // enabled flag with an empty login still passes the check once the connection
                // succeeds.
                if (m_mailSettings.Authenticate)
                {
                    if (!string.IsNullOrEmpty(m_mailSettings?.Login)) 
                    {
                        await client.AuthenticateAsync(m_mailSettings.Login, m_mailSettings.Password, cts.Token);
                    }
                }
                // A clean disconnect sends QUIT before the client is disposed.
                await client.DisconnectAsync(true, cts.Token);
            }
            catch (Exception ex)
            {
                // Every failure, including cancellation by the timeout, is logged and reported as
                // false instead of being thrown.
                m_logger.LogError(ex, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Отправляет письмо на указанный адресс
        /// </summary>
        /// <param name="mailRequest">Содержимое письма</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns>Ответ сервера после успешной отправки, иначе <see langword="null"/></returns>
        public async Task<string> SendEmailAsync(MailRequest mailRequest, CancellationToken cancellationToken)
        {
            try
            {
                // Missing settings are thrown here and caught below, so callers get null as for
                // any other failure.
                if (m_mailSettings == null)
                {
                    throw new IdmException("Не заданы настройки SMTP клиента");
                }

                // Create the message
                using var email = new MimeMessage();
                var from = m_mailSettings.Login ?? MAIL_FROM;
                // The display name is the text before the first '@', so the fallback sender shows
                // as noreply; Split always returns at least one element, so index 0 always exists.
                string fromDisplayName = from.Split("@")?[0];
                email.From.Add(new MailboxAddress(fromDisplayName, from));
                // MailboxAddress.Parse throws on a recipient it cannot parse, which ends in the
                // null result.
                email.To.Add(MailboxAddress.Parse(mailRequest.ToEmail));
                email.Subject = mailRequest.Subject;

                // Attach the content
                var builder = new BodyBuilder();
                if (mailRequest.Attachments != null)
                {
                    foreach (var file in mailRequest.Attachments)
                    {
                        // Empty uploads are skipped; the others are buffered whole in memory and
                        // attached with their declared content type.
                        if (file.Length > 0)
                        {
                            byte[] bytes;
                            using (var ms = new MemoryStream())
                            {
                                await file.CopyToAsync(ms, cancellationToken);
                                bytes = ms.ToArray();
                            }
                            builder.Attachments.Add(file.FileName, bytes, ContentType.Parse(file.ContentType));
                        }
                    }
                }
                // The body is always sent as HTML.
                builder.HtmlBody = mailRequest.Body;
                email.Body = builder.ToMessageBody();

                // Connect and send
                using var client = CreateSmtpClientInner();
                // No timeout applies here; only the caller's token bounds connecting,
                // authenticating and sending.
                await client.ConnectAsync(m_mailSettings.Host, m_mailSettings.Port, m_mailSettings.SecureSocketOptions, cancellationToken);
                if (m_mailSettings.Authenticate && !string.IsNullOrEmpty(m_mailSettings.Login))
                {
                    await client.AuthenticateAsync(m_mailSettings.Login, m_mailSettings.Password, cancellationToken);
                }
                // The server's reply text is logged and returned; a null return means some step
                // above failed.
                var response = await client.SendAsync(email, cancellationToken);
                m_logger.LogInformation(response);
                await client.DisconnectAsync(true, cancellationToken);

                return response;
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Both public methods use this, so the connectivity check runs with the same proxy and
        /// certificate options as real sends.
        /// </summary>
        private SmtpClient CreateSmtpClientInner()
        {
            // Certificate revocation lists are not consulted.
            var client = new SmtpClient { CheckCertificateRevocation = false };

            if (m_mailSettings.UseProxy)
            {
                // The proxy is an HTTP proxy and always receives a NetworkCredential built from
                // ProxySettings.
                client.ProxyClient = new HttpProxyClient(m_mailSettings.ProxySettings.Server, m_mailSettings.ProxySettings.Port,
                new NetworkCredential(m_mailSettings.ProxySettings.Login, m_mailSettings.ProxySettings.Password));
            }

           if (!m_mailSettings.ValidateServerCertificate)
            {
                // With validation turned off, this callback accepts every server certificate
                // whatever its errors.
                client.ServerCertificateValidationCallback = (s, c, h, e) => true;
            }

            return client;
        }
    }
}

namespace Allabex.IDM.Model
{
    public class MailRequest
    {
        public string ToEmail { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<IFormFile> Attachments { get; set; }
    }
}

namespace Allabex.IDM.Model
{
    /// <summary>
    /// Результат проверки свойства <see cref="ModifyUserPassword"/>
    /// </summary>
    public class PasswordChangeResult
    {
        public PasswordChangeResult()
        {
            IsError = false;
        }
        /// <summary>
        /// This constructor is the only way IsError becomes true, since its setter is private.
        /// </summary>
        public PasswordChangeResult(Exception exception)
        {
            IsError = true;
            Exception = exception;
        }

        /// <summary>
        /// Флаг совпадения старого пароля
        /// </summary>
        public bool OldPasswordCorrect { get; set; }
        /// <summary>
        /// Флаг соответсвия нового пароля парольной политики
        /// </summary>
        public bool NewPasswordCompliesWithPolicy { get; set; }
        /// <summary>
        /// Флаг указывающий на ошибку при выполнении
        /// </summary>
        public bool IsError { get; private set; }
        /// <summary>
        /// Содержит Exception в случае ошибки
        /// </summary>
        public Exception Exception { get; set; }
    }
}

namespace Allabex.IDM.Model
{
    /// <summary>
    /// Builds random passwords from weighted character categories and checks that a password
    /// contains each required category.
    /// </summary>
    public class PasswordGenerator
    {
        /// <summary>
        /// A character pool with its share of the password length; CharactersToUse counts down as
        /// characters are drawn from it.
        /// </summary>
        private class CharacterSet
        {
            public int Weight { get; set; }
            public int CharactersToUse { get; set; }
            public string Characters { get; set; }
        }

        public static string GenerateRandomWord(
            bool includeLowercase,
            bool includeUppercase,
            bool includeNumeric,
            bool includeSpecial,
            bool includeSpaces,
            int lengthOfWord,
            string specialCharacters = null)
        {
            // A null or empty specialCharacters falls back to the built-in punctuation set.
            string SpecialCharacters = !string.IsNullOrEmpty(specialCharacters)
                ? specialCharacters
                : "!@#$%/\\&*()_-+={}[]|:;\"'<>,.?";

            //Формирование свойст и начальное распределение количества символов в пароле
            List<CharacterSet> characterSetList = new();
            string allCharacters = "";
            // The starting 10 goes into the denominator together with the category weights, so the
            // categories' shares add up to less than the full length and the rest goes to the fill
            // set.
            int totalWeight = 10;
            // Counts the selected categories; the length must be at least this so that each
            // category can get a character.
            int passwordLengthAmendment = 0;
            if (includeLowercase)
            {
                passwordLengthAmendment++;
                totalWeight += 30;
                allCharacters += "abcdefghijklmnopqrstuvwxyz";
                characterSetList.Add(new CharacterSet()
                {
                    Characters = "abcdefghijklmnopqrstuvwxyz",
                    Weight = 30,
                });
            }
            if (includeUppercase)
            {
                passwordLengthAmendment++;
                totalWeight += 30;
                allCharacters += "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                characterSetList.Add(new CharacterSet()
                {
                    Characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ",
                    Weight = 30,
                });
            }
            if (includeNumeric)
            {
                passwordLengthAmendment++;
                totalWeight += 15;
                allCharacters += "0123456789";
                characterSetList.Add(new CharacterSet()
                {
                    Characters = "0123456789",
                    Weight = 15,
                });
            }
            if (includeSpecial)
            {
                passwordLengthAmendment++;
                totalWeight += 10;
                allCharacters += SpecialCharacters;
                characterSetList.Add(new CharacterSet()
                {
                    Characters = SpecialCharacters,
                    Weight = 10,
                });
            }
            if (includeSpaces)
            {
                passwordLengthAmendment++;
                totalWeight += 5;
                allCharacters += " ";
                characterSetList.Add(new CharacterSet()
                {
                    Characters = " ",
                    Weight = 5,
                });
            }

            //распределение количества символов в пароле по весам
            foreach (CharacterSet characterSet in characterSetList)
            {
                // Example with lowercase, uppercase and numeric at length 12: totalWeight is 85,
                // so lowercase and uppercase each get 360/85 = 4 and numeric gets 180/85 = 2,
                // which leaves 2 slots. A share that rounds down to 0 is raised to 1.
                int charactersToUse = characterSet.Weight * lengthOfWord / totalWeight;
                if (charactersToUse == 0) { charactersToUse = 1; }
                characterSet.CharactersToUse = charactersToUse;
            }

            if (allCharacters != "")
            {
                //перераспределение не заполненых символов
                int remainingCharacterSlots = lengthOfWord - (characterSetList.Select(c => c.CharactersToUse).Sum());
                // The fill set draws from all selected categories and takes the slots the weighted
                // shares left over, which is 0 when the shares already fill the length.
                characterSetList.Add(new CharacterSet()
                {
                    Characters = allCharacters,
                    Weight = 10,
                    CharactersToUse = remainingCharacterSlots
                });
            }
            else
            {
                // Reached when no category is selected.
                throw new Exception("Необходимо выбрать хотя бы одну категорию символов для формирования");
            }

            // With three categories a length of 2 is refused, because each category is guaranteed
            // at least one character.
            if (lengthOfWord < passwordLengthAmendment)
            {
                throw new Exception($"Не возможно гарантировать включение всех типов сиволов, при длине {passwordLengthAmendment}");
            }

            //генерация пароля
            char[] password = new char[lengthOfWord];

            for (int i = 0; i < lengthOfWord; i++)
            {
                // GetInt32's upper bound is exclusive, so while more than one set remains, the
                // last set in the list, the fill set, is not drawn from; it is used only after
                // every category set has been used up and removed.
                int nextSet = characterSetList.Count > 1 ? RandomNumberGenerator.GetInt32(characterSetList.Count - 1) : 0;

                var characterSet = characterSetList[nextSet].Characters;
                password[i] = characterSet[RandomNumberGenerator.GetInt32(characterSet.Length)];

                // Three equal characters in a row are not allowed: stepping i back redraws the
                // position, and the rejected draw does not reduce the set's count.
                if (i >= 2 && password[i] == password[i-1] && password[i-1] == password[i-2])
                {
                    --i;
                }
                else
                {
                    characterSetList[nextSet].CharactersToUse--;
                    if (characterSetList[nextSet].CharactersToUse == 0)
                    {
                        // A set whose quota reaches zero is removed, so later picks come only from
                        // sets still owed characters, which is how each category gets its share.
                        characterSetList.RemoveAt(nextSet);
                    }
                }
            }

            // Concatenates the characters with no separator.
            return string.Join(null, password);
        }

        /// <summary>
        /// Проверяет является ли полученная строка сложным паролем
        /// </summary>
        /// <param name="Word">Проверяемая строка</param>
        public static bool WordIsValid(
            bool includeLowercase,
            bool includeUppercase,
            bool includeNumeric,
            bool includeSpecial,
            bool includeSpaces,
            string specialCharacters,
            string Word)
        {
            // Uses the same fallback set as GenerateRandomWord, so both methods agree when no
            // special characters are configured.
            string SpecialCharacters = !string.IsNullOrEmpty(specialCharacters)
                ? specialCharacters
                : "!@#$%/\\&*()_-+={}[]|:;\"'<>,.?";

            // Each flag passes trivially when its category is not required; length is not checked
            // here.
            bool pass_lowercase =
                !includeLowercase
                || Regex.IsMatch(Word, "[a-z]");
            bool pass_uppercase =
                !includeUppercase
                || Regex.IsMatch(Word, "[A-Z]");
            // In .NET, \d also matches non-ASCII decimal digits.
            bool pass_numeric =
                !includeNumeric
                || Regex.IsMatch(Word, "[\\d]");
            // Special characters are matched by plain membership in the configured set, so regex
            // metacharacters in it need no escaping.
            bool pass_special =
                !includeSpecial
                || Word.IndexOfAny(SpecialCharacters.ToCharArray()) >= 0;
            bool pass_space =
                !includeSpaces
                || Regex.IsMatch(Word, "([ ])+");

            return pass_lowercase && pass_uppercase && pass_numeric && pass_special && pass_space;
        }
    }
}

namespace Allabex.IDM.Model
{
    public class PasswordPolicies
    {
        /// <summary>
        /// Минимальная длина пароля
        /// </summary>
        public int MinLength { get; set; }
        public string SpecialCharacters { get; set; }
    }
}

namespace Allabex.IDM.HealthCheck
{
    /// <summary>
    /// Reports whatever status ExpiredPasswordTrackerHostedService last set; until the first run it
    /// is the enum default, Unhealthy.
    /// </summary>
    public class ExpiredPasswordTrackerHealthCheck : IHealthCheck
    {
        public HealthStatus HealthStatus { get; set; }

        public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new HealthCheckResult(HealthStatus));
        }
    }
}

namespace Allabex.IDM.Controllers
{
    /// <summary>
    /// Exposes GET IDM/GetStatus.
    /// </summary>
    [Route("IDM")]
    public class IdmController : ControllerBase
    {
        private readonly IIdmService m_idmService;
        private readonly ILogger<IdmController> m_logger;

        public IdmController(IIdmService idmService, ILogger<IdmController> logger)
        {
            m_idmService = idmService;
            m_logger = logger;
        }

        /// <summary>
        /// Метод для получения статистики по сервису IDM
        /// </summary>
        [HttpGet("GetStatus")]
        public async Task<IActionResult> GetStatus()
        {
            try
            {
                return new JsonResult(await m_idmService.GetStatusAsync());
            }
            catch (Exception exception)
            {
                m_logger.Log(LogLevel.Error, exception, "GetUserBugs");
                // Any failure becomes a problem-details response with status 400, the title
                // HealthCheck and the exception's type name as its type.
                return Problem(exception.Message, null, 400, "HealthCheck", exception.GetType().ToString());
            }
        }
    }
}

namespace Allabex.IDM.Configuration
{
    [Serializable]
    public class ServiceIdSettings
    {
        /// <summary>
        /// <see cref="OidcConstants.TokenRequest.ClientId"/>
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// <see cref="OidcConstants.TokenRequest.ClientCredential"/>
        /// </summary>
        public string ClientSecret { get; set; }

        /// <summary>
        /// Адрес сервиса идентификации
        /// </summary>
        public string Address { get; set; }
    }
}

namespace Allabex.IDM.Model
{
    /// <summary>
    /// EventInfo accepts only these numeric codes when it reads last_status; none is 0 and is the
    /// value it falls back to.
    /// </summary>
    public enum RequestStatus
    {
        none,  // Неопределён
        success = 200,  // SCIM-запрос успешно выполнен
        canceled = 201,  // SCIM-запрос отменён
        skip = 202,  // SCIM-запрос пропущен из-за соответствующей настройки уровня SCIM-координации
        error_fatal = 501,  // Неизвестная внутренняя ошибка при выполнении SCIM-запроса. Привычной работы сервиса не ожидается
        error_sid = 502,  // Ошибка авторизации. Для устранения обратиться к администратору сервисов идентификации и доступа
        error = 503,  // Ошибка при выполнении SCIM-запроса. Перед повторной обработкой необходимо устранить проблему в данных этого запроса
        error_notify = 504    // Ошибка при выполнении SCIM-запроса обращающегося к микросервису Messages. Перед повторной обработкой необходимо устранить проблему в данных этого запроса
    }

    /// <summary>
    /// EventInfo maps the events column to these names case-insensitively, with unknown as the
    /// fallback.
    /// </summary>
    public enum IdmEventType
    {
        unknown = 0,
        create_user = 1,
        update_user = 2
    }
}
