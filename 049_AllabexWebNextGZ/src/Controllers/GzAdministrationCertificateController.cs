/*
 * Approves the certificates checked in a cached document list and, when user settings turn it on,
 * sends each approved certificate to an external authorization service, adding one result line per
 * owner to the returned HTML. ApproveCert optionally checks one record, reads all checked links,
 * runs the approve operation through the resolved model, and then reads two settings from
 * NASTR_ADD_PROPS. If either setting is empty, the plain approval result is returned.
 * GetPromptRequirement reads the same auto-add setting and the configured service account to tell
 * the client whether to ask for credentials.
 */
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Obsolete;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models.List;
using Allabex.Core.WebNext.Models.Settings;
using Allabex.DbClient.Interfaces;
using Allabex.Security.Crypto;
using Allabex.Security.Signing;
using Allabex.Webservice.Client;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Allabex.WebNext.GZ.Controllers;

/// <summary>
/// Запрос на подтверждение сертификата.
/// </summary>
public class ApproveCertRequestDto
{
    /// <summary>
    /// Optional record id; when set, it is checked in the list before the checked links are read,
    /// so it is approved along with any records already checked.
    /// </summary>
    [JsonProperty]
    public long? id { get; set; }

    /// <summary>
    /// Ключ списка.
    /// </summary>
    [Required]
    [JsonProperty]
    public string cacheList { get; set; }

    /// <summary>
    /// Логин.
    /// </summary>
    [JsonProperty]
    public string login { get; set; }

    /// <summary>
    /// Пароль.
    /// </summary>
    [JsonProperty]
    public string password { get; set; }
}

/// <summary>
/// Переопределение контроллера подтверждения сертификата, добавление обращения к сервису авторизации breeze.
/// </summary>
public class GzAdministrationCertificateController : BaseAdapterController<CertificateAdapter>
{
    /// <summary>
    /// Провайдер списка документов.
    /// </summary>
    private readonly ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> m_listProvider;

    /// <summary>
    /// Модель подтверждения сертификата.
    /// </summary>
    private readonly ModelProvider<AdministrationCertificateModel> m_administrationCertificateProvider;

    /// <summary>
    /// Прокси для работы с установками и настройками.
    /// </summary>
    private readonly IProxy<SettingsAdapter> m_settingsProxy;

    /// <summary>
    /// Хелпер для обращения к веб-сервисам авторизации breeze
    /// </summary>
    private readonly ServiceHelper m_serviceHelper;

    /// <summary>
    /// Хелпер для конфигурации авторизации
    /// </summary>
    private readonly IOptions<AuthorizationConfig> m_authorizationOptions;

    /// <summary>
    /// Хелпер для конфигурации авторизации
    /// </summary>
    private AuthorizationConfig AuthorizationConfig => m_authorizationOptions.Value;

    /// <inheritdoc />
    public GzAdministrationCertificateController(
        AdapterControllerDeps<CertificateAdapter> deps,
        ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider,
        ModelProvider<AdministrationCertificateModel> administrationCertificateProvider,
        IProxy<SettingsAdapter> settingsProxy,
        ServiceHelper serviceHelper,
        IOptions<AuthorizationConfig> authorizationOptions)
            : base(deps)
    {
        m_listProvider = listProvider;
        // Resolved per call in ApproveCert against the controller's DataSource.
        m_administrationCertificateProvider = administrationCertificateProvider;
        m_settingsProxy = settingsProxy;
        m_serviceHelper = serviceHelper;
        // Kept as the options wrapper; the AuthorizationConfig property reads Value each time it
        // is used.
        m_authorizationOptions = authorizationOptions;
    }

    /// <summary>
    /// Подтвердить сертификат.
    /// </summary>
    /// <param name="request">Тело запроса <see cref="ApproveCertRequestDto" />.</param>
    /// <param name="cancellationToken">Токен отмены операции.</param>
    [HttpPost]
    public async Task<IActionResult> ApproveCert([FromBody] ApproveCertRequestDto request, CancellationToken cancellationToken)
    {
        // cacheList is marked Required, so a missing list key ends here with a 422 response
        // carrying the validation errors.
        if (!ModelState.IsValid)
        {
            return UnprocessableEntity(ModelState);
        }

        // The session is read once and reused for both settings lookups.
        var userSession = UserSession;

        if (request.id is not null)
        {
            // Marks the record as checked in the cached list so GetCheckedLinks returns it.
            await m_listProvider.CheckRecords(request.cacheList, [request.id.Value], null,
                -1, null, true, cancellationToken);
        }

        var links = await m_listProvider.GetCheckedLinks(request.cacheList, cancellationToken);

        var model = m_administrationCertificateProvider.ResolveModel(DataSource, cancellationToken: cancellationToken);
        // The approval runs before any settings are read, so it takes effect even when the
        // authorization service step is skipped.
        var outcome = await model.OperationAsync(null, links, string.Empty, CertificateMode.Approve,
            string.Empty, string.Empty, cancellationToken);

        //Признак выполнения обращения к сервису на добавление сертификата
        var autoAddAuthService = await UsersSettings.GetObjPropValueAsync(userSession, m_settingsProxy,
                "NASTR_ADD_PROPS",
                "NASTR_AUTO_ADD_AUTH_SERVICE",
                cancellationToken: cancellationToken);

        //Сервис авторизации
        var authService = await UsersSettings.GetObjPropValueAsync(userSession, m_settingsProxy,
               "NASTR_ADD_PROPS",
               "NASTR_AUTH_SERVICE",
               cancellationToken: cancellationToken);

        // A null or empty value for either setting skips the service calls and returns the
        // approval result unchanged.
        if (string.IsNullOrEmpty(autoAddAuthService) || string.IsNullOrEmpty(authService))
            return Json(outcome.HtmlResult);

        // Only the exact value "1" turns on the push. Any other non-empty value falls through and
        // returns the unchanged result.
        if (autoAddAuthService == "1" && !string.IsNullOrEmpty(authService))
        {
            // Re-reads the checked rows as a table; each row must provide the cert_key and
            // user_name columns.
            var chkOutcome = await m_listProvider.GetCheckRecords(request.cacheList, cancellationToken);
            var htmlStringBuilder = new StringBuilder();

            foreach (DataRow dr in chkOutcome.Data.Tables[0].Rows)
            {
                if (dr is null)
                    continue;

                var certStr = dr["cert_key"].ToString();

                // Rows without certificate text are skipped and get no result line.
                if (string.IsNullOrEmpty(certStr))
                {
                    continue;
                }

                // Parses the certificate text and returns its CN through the out parameter; the
                // using declaration disposes the certificate at the end of each loop pass.
                using var cert = CertificateItem.GetCNSubject(certStr, out var cert_cn, out _);

                var item =
                    new CertificateItem
                    {
                        Cert = certStr,
                        FileName = cert_cn,
                        Enable = true,
                        SerialNumber = "'#" + cert.SerialNumber + "'",
                        Owner = dr["user_name"].ToString(),
                        Issuer = CertificateHelperBase.GetShortIssuer(cert.Issuer)
                    };

                // Falls back to the configured service account only when both fields are blank. If
                // just one is supplied, the request values are sent as they are. The request is
                // changed in place, so later rows reuse the filled values.
                if (string.IsNullOrWhiteSpace(request.login) && string.IsNullOrWhiteSpace(request.password))
                {
                    Logger.LogInformation("ApproveCert request login & password is empty, use config values");
                    request.login = AuthorizationConfig.AuthorizationServiceAccountLogin;
                    request.password = AuthorizationConfig.AuthorizationServiceAccountPassword;
                }

                // The password is sent as a Base32 SHA-256 hash, not in plain text.
                int result = m_serviceHelper.ChangeUserCertificate(
                    authService,
                    request.login,
                    CryptoManager.ComputeSHA256HashBase32(request.password),
                    item.Owner,
                    item.SerialNumber.Trim('\''),
                    string.IsNullOrEmpty(item.Issuer) ? string.Empty : item.Issuer
                );

                string message = null;

                // Codes 0, 1 and 2 have messages. Any other code leaves message null, so the line
                // shows the owner followed by an empty text after the dash.
                switch (result)
                {
                    case 0:
                        message = "Смена сертификата на_сервисе авторизации выполнена успешно";
                        break;
                    case 1:
                        message = "Смена сертификата на сервисе авторизации не выполнена! Аутентификация не пройдена";
                        break;
                    case 2:
                        message = "Смена сертификата на сервисе авторизации не выполнена! Пользователь не найден";
                        break;

                }

                // The owner name is HTML-encoded because it comes from table data and goes into
                // HTML.
                htmlStringBuilder.Append($"<br>{System.Net.WebUtility.HtmlEncode(item.Owner)} - {message}");
            }
            
            // Replaces the whole body from the approval result with the per-owner lines. If every
            // row was skipped, the body becomes an empty string.
            outcome.HtmlResult.HtmlBody = htmlStringBuilder.ToString();

        }

        return Json(outcome.HtmlResult);
    }

    /// <summary>
    /// Получить значение настройки - будет ли диалоговое окно с вводом учетных данных при подтверждении сертификата.
    /// </summary>
    /// <param name="cancellationToken">Токен отмены операции.</param>
    public async Task<string> GetPromptRequirement(CancellationToken cancellationToken)
    {
        // Uses the same setting that enables the push in ApproveCert.
        var autoAddAuthService = await UsersSettings.GetObjPropValueAsync(UserSession, m_settingsProxy,
            "NASTR_ADD_PROPS",
           "NASTR_AUTO_ADD_AUTH_SERVICE",
            cancellationToken: cancellationToken);

        // With the push off, no credentials are needed, so no prompt is shown.
        if (autoAddAuthService != "1")
        {
            return "0";
        }

        var isLoginEmpty = string.IsNullOrWhiteSpace(AuthorizationConfig.AuthorizationServiceAccountLogin);
        var isPasswordEmpty = string.IsNullOrWhiteSpace(AuthorizationConfig.AuthorizationServiceAccountPassword);

        // Returns "1" only when both the configured login and password are blank, which is the
        // case where ApproveCert has no account to fall back on. For example, a filled login with
        // a blank password returns "0".
        return isLoginEmpty && isPasswordEmpty ? "1" : "0";
    }
}
