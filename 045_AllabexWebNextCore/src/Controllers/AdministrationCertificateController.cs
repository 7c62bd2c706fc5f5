/*
 * Handles certificate approval requests, either by delegating directly to the certificate model or
 * by approving the checked records of a cached document list. The approve path marks an optional
 * record as checked and runs the model's approve operation on every checked link. When that
 * operation names an authorization service and returns items, each checked row's certificate is
 * pushed to that service for its user. The per-user results are then collected into an HTML report
 * that replaces the outcome's HTML body.
 */
using Allabex.Core.DomainModels;
using Allabex.WebNext.Core.List;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.Core.WebNext.Dto.Request;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using System;
using Allabex.Core.DomainObjects;
using Allabex.Webservice.Client;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Allabex.Security.Crypto;

namespace Allabex.WebNext.Core.Controllers
{
    public class AdministrationCertificateController: BaseController
    {
        /// <summary>
        /// Body of ApproveCert; Id is optional, while a missing CacheList fails model validation.
        /// </summary>
        public class ApproveCertRequestDto
        {
            [JsonProperty("id")]
            public long? Id { get; set; }

            [Required]
            [JsonProperty("cacheList")]
            public string CacheList { get; set; }
        }

        private readonly ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> m_listProvider;
        private readonly ModelProvider<AdministrationCertificateModel> m_administrationCertificateProvider;
        private readonly ServiceHelper m_serviceHelper;

        public AdministrationCertificateController(ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider, ModelProvider<AdministrationCertificateModel> administrationCertificateProvider, ILoggerFactory loggerFactory, 
            IUserSessionAccessor userSessionAccessor, ServiceHelper serviceHelper) : base(loggerFactory, userSessionAccessor)
        {
            m_administrationCertificateProvider = administrationCertificateProvider;
            m_listProvider = listProvider;
            m_serviceHelper = serviceHelper;
        }

        [HttpPost]
        public async Task<ActionResult<HtmlResult>> ApproveGetCert([FromBody]ListLinksRequestDto request, CancellationToken cancellationToken)
        {
            // Unlike ApproveCert, invalid input here goes through the base controller's
            // ModelStateError rather than UnprocessableEntity.
            if (!ModelState.IsValid)
                return ModelStateError();
            var model = m_administrationCertificateProvider.ResolveModel(DataSource, null, null, cancellationToken);
            HtmlResult htmlResult = await model.ApproveGetCertificateAsync(request.values, cancellationToken);
            return htmlResult;
        }

        [HttpPost]
        public async Task<IActionResult> ApproveCert([FromBody] ApproveCertRequestDto request, CancellationToken cancellationToken)
        {
            if (!this.ModelState.IsValid)
            {
                return UnprocessableEntity(ModelState);
            }
            // Marks the given record as checked first, so the links read next include it along
            // with any records already checked in the cached list.
            if (request.Id != null)
            {
                await m_listProvider.CheckRecords(request.CacheList, new[] { request.Id.Value }, null, yesLink: true, cancellationToken: cancellationToken);
            }
            var links = await m_listProvider.GetCheckedLinks(request.CacheList, cancellationToken);
            var model = m_administrationCertificateProvider.ResolveModel(DataSource, null, null, cancellationToken);
            AdministrationCertificateOutcome outcome = await model.OperationAsync(null, links, String.Empty, CertificateMode.APPROVE, String.Empty, String.Empty, cancellationToken);

            // The operation's HTML is returned as is, with no service calls, when it names no
            // authorization service or returns no items.
            if (outcome != null && (String.IsNullOrEmpty(outcome.AuthService)||outcome.List==null||outcome.List.Count==0))
            {
                    return Json(outcome.HtmlResult);
            }
            // The checked records are read again because their first table carries the cert_key
            // and user_name columns needed per user.
            var chkOutcome = await m_listProvider.GetCheckRecords(request.CacheList, cancellationToken);
            System.Text.StringBuilder htmlStringBuilder = new System.Text.StringBuilder();
            foreach (System.Data.DataRow dr in chkOutcome.Data.Tables[0].Rows)
            {
                // Null rows and rows without a certificate are skipped and add nothing to the
                // report.
                if (dr == null)
                {
                    continue;
                }
                string certStr = dr["cert_key"].ToString();
                if (String.IsNullOrEmpty(certStr))
                {
                    continue;
                }
                var CertCn = "";
                var message = "";
                var temp = "";
                // GetCNSubject yields the certificate's CN through an out value and returns a
                // disposable certificate object, released at the end of each row.
                using (var cert = Allabex.Core.DomainObjects.CertificateItem.GetCNSubject(certStr, out CertCn, out temp))
                {
                    var item = new Allabex.Core.DomainObjects.CertificateItem()
                    {
                        Cert = certStr,
                        FileName = CertCn,
                        Enable = true,
                        SerialNumber = "'#" + cert.SerialNumber + "'",
                        Owner = dr["user_name"].ToString(),
                        Issuer = cert.Issuer
                    };
                    // The session password is sent only as a SHA-256 Base32 hash, and the serial's
                    // quotes are trimmed: serial 0A1B is stored as '#0A1B' and sent as #0A1B.
                    int rez = m_serviceHelper.ChangeUserCertificate(outcome.AuthService, UserSession.AuthSvcName, CryptoManager.ComputeSHA256HashBase32(UserSession.Password), item.Owner, item.SerialNumber.Trim('\''), String.IsNullOrEmpty(item.Issuer) ? String.Empty : item.Issuer);
                    // Only codes 0, 1 and 2 set a message; any other code leaves it empty, but the
                    // owner's line is still appended.
                    switch (rez)
                    {
                        case 0: message = "Смена сертификата на_сервисе авторизации выполнена успешно"; break;
                        case 1: message = "Смена сертификата на сервисе авторизации не выполнена! Аутентификация не пройдена"; break;
                        case 2: message = "Смена сертификата на сервисе авторизации не выполнена! Пользователь не найден"; break;
                    }
                    // The owner name comes from the data row, so it is HTML-encoded before it goes
                    // into the markup.
                    htmlStringBuilder.Append($"<br>{System.Net.WebUtility.HtmlEncode(item.Owner)} - {message}");
                }

            }
            // Overwrites the operation's HTML body; if every row was skipped, the body becomes an
            // empty string.
            outcome.HtmlResult.HtmlBody = htmlStringBuilder.ToString();
            return Json(outcome.HtmlResult);
        }
    }
}
