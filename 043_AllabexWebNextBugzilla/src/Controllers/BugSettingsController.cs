/*
 * Reports whether the current user can reach Bugzilla. The client is resolved per request rather
 * than injected, so a missing or failing client registration yields a null result instead of a
 * failed controller construction. Certificate validation failures are turned into a user-facing
 * soft error carrying the target URL and advice.
 */
using Allabex.BugzillaService.Client;
using Allabex.BugzillaService.Common.Dtos;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Services.Common.SslPolicy;
using Allabex.WebNext.Bugzilla.Dto;
using Allabex.WCF.UploadService.Client;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using static System.Environment;

namespace Allabex.WebNext.Bugzilla.Controllers
{
    public class BugSettingsController : BaseController
    {
        /// <summary>
        /// Advice shown with SSL errors: fix the problem or turn off certificate checking in the
        /// configuration file.
        /// </summary>
        private const string RECOMMENDATION_MESSAGE = "Устраните проблему или отключите проверку сертификатов в конфигурационном файле.";

        public BugSettingsController(BaseControllerDeps deps) : base(deps)
        {
        }

        public async Task<CheckAccessDto> CheckAccess()
        {
            HttpBugzillaServiceClient bugzillaServiceClient;

            try
            {
                // Resolving inside try means an exception thrown while building the client is
                // logged at information level and treated like an unregistered client.
                bugzillaServiceClient = HttpContext.RequestServices.GetService<HttpBugzillaServiceClient>();
            }
            catch (Exception ex)
            {
                Logger.LogInformation(
                    "Ошибка инициализации сервиса багзиллы {ExMessage}", ex.Message
                );
                bugzillaServiceClient = null;
            }

            if (bugzillaServiceClient == null)
            {
                // Callers get null instead of a CheckAccessDto when no client is available.
                return null;
            }

            try
            {
                var hasAccess = await bugzillaServiceClient.CheckAccess();

                return new CheckAccessDto {hasAccess = hasAccess};
            }
            catch (HttpRequestException ex) when (ex.InnerException is SslPolicyException sslEx)
            {
                // Only HttpRequestException whose inner exception is an SslPolicyException lands
                // here; every other failure propagates unchanged.
                Logger.LogError(ex, "Ошибка SSL при обращении к багзилле");

                var message = $"Приложение пытается подключиться к узлу {sslEx.Url}, " +
                    $"но произошла ошибка проверки сертификата.{NewLine}" +
                    $"Message: {sslEx.Message}";

                // The original exception is logged above but not attached to the SoftException.
                throw new SoftException(message, RECOMMENDATION_MESSAGE);
            }
        }
    }
}
