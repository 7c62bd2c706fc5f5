/*
 * Sends SMEV envelopes to a web service and keeps the last envelope sent for each link so that it
 * can be sent again. The public SendRequest attaches the certificate from GetCertificate, turns
 * the message into XML, checks SMEV 3 signatures, saves the XML with SaveLastRequest when a link
 * is given, and posts it through the private SendRequest. That method takes the address from
 * Smev3Nastr for the SMEV 3 mode, and otherwise from the NASTR_SERVICE_ADR setting of the object
 * code. SendLastRequest reads the stored XML, version and mode back through GetLastRequestData and
 * posts them again. GetSmev3Verson asks the SMEV 3 service for its version and maps it to a
 * string.
 */
namespace Allabex.SMU.DomainObjects.Adapters.Edit.Smev
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;

    using Allabex.Core.Data;
    using Allabex.SMU.DomainObjects.Data;
    using Allabex.SMU.DomainObjects.Data.Smev.Platform;
    using Allabex.SMU.DomainObjects.Data.Smev.v3;
    using Allabex.SMU.DomainObjects.Exceptions;
    using Allabex.SMU.DomainObjects.Extensions;
    using Allabex.SMU.DomainObjects.Utils;
    using Allabex.SMU.DomainObjects.WS;
    using Allabex.SMU.Utils.Extensions;
    using Allabex.SMU.Utils.Utils;
    using Allabex.SMU.WS.SMEV3;
    using Allabex.SMU.WS.WS;

    #endregion

    /// <summary> Команды адаптера </summary>
    public class AdapterAdapter : CommandAdapter<AdapterAdapter>
    {
        /// <summary> Отправить запрос адаптера </summary>
        public ObjectResult<string> SendRequest(CommandArguments arguments)
        {
            // Arguments are positional: 0 is the link, 1 the object code and 2 the message. A link
            // of zero or less is allowed here and only means that nothing is saved.
            var adapterLink = arguments.GetArgument<int>(0);
            var objCode = arguments.GetArgument<string>(1);
            var envelopeRequest = arguments.GetArgument<Message>(2);

            // The object code is required even for SMEV 3, whose address comes from the mode and
            // not from the object code.
            if (string.IsNullOrEmpty(objCode) || envelopeRequest == null)
            {
                throw new Exception("Некорректный набор параметров");
            }

            using (var client = new KsDbClient(arguments))
            {
                // The certificate is loaded before any branch. GetCertificate throws when no
                // certificate is found or it is out of date, so nothing is saved or sent in that
                // case.
                var certificate = GetCertificate(client);

                if (SmevVersions.IsSmev3(envelopeRequest.SmevVersion))
                {
                    // For SMEV 3 the certificate goes into the envelope itself. The mode is
                    // checked only after that, because it is needed later to pick the service
                    // address.
                    envelopeRequest.SetSystemCertificate(certificate);

                    if (envelopeRequest.Smev3Mode == null)
                    {
                        throw new Exception("Не указан режим работы СМЭВ 3");
                    }
                }
                else
                {
                    ((Header)envelopeRequest.Header).RepicientCertificates = new List<SmevCertificate>
                        {
                            new SmevCertificate
                                {
                                    // For other versions the same certificate is attached to the
                                    // header as the only recipient certificate, under the fixed
                                    // SMEV actor URI.
                                    Autor = @"http://smev.gosuslugi.ru/actors/smev",
                                    Certificate = certificate
                                }
                        };
                }

                // The XML is built once, and this same string is checked, saved and sent, so the
                // stored copy matches what was posted.
                var requestXml = envelopeRequest.GetXml().ToXmlString();

                if (SmevVersions.IsSmev3(envelopeRequest.SmevVersion))
                {
                    // Runs before the save and the send, so an exception from the check leaves the
                    // stored last request unchanged.
                    Smev3Sign.CheckSignatures(requestXml, false);
                }

                if (adapterLink > 0)
                {
                    // The request is saved before it is sent, so if the send fails,
                    // SendLastRequest can still repeat it.
                    SaveLastRequest(client, adapterLink, requestXml);
                }

                return
                    new ObjectResult<string>(
                        SendRequest(
                            client,
                            objCode,
                            envelopeRequest.SmevVersion,
                            envelopeRequest.Smev3Mode,
                            envelopeRequest.SoapOperationName,
                            requestXml));
            }
        }

        /// <summary> Отправить запрос адаптера </summary>
        public ObjectResult<string> SendLastRequest(CommandArguments arguments)
        {
            // Here argument 2 is the SOAP operation name. SendRequest takes that name from the
            // envelope instead.
            var adapterLink = arguments.GetArgument<int>(0);
            var objCode = arguments.GetArgument<string>(1);
            var soapOperationName = arguments.GetArgument<string>(2);

            // The link must be positive because it is the key of the stored request.
            if (adapterLink <= 0 || string.IsNullOrEmpty(objCode))
            {
                throw new Exception("Некорректный набор параметров");
            }

            using (var client = new KsDbClient(arguments))
            {
                var lastRequestData = GetLastRequestData(client, adapterLink);
                // An absent row or empty stored text ends in LastRequestNotFoundException and no
                // network call.
                if (!lastRequestData.Exists || string.IsNullOrEmpty(lastRequestData.Request))
                {
                    throw new LastRequestNotFoundException();
                }

                // The stored XML is sent exactly as saved. It is not signed again and no
                // certificate is attached, and the version and mode come from the adapter row.
                return
                    new ObjectResult<string>(
                        SendRequest(
                            client, 
                            objCode, 
                            lastRequestData.SmevVersion, 
                            lastRequestData.Smev3Mode,
                            soapOperationName, 
                            lastRequestData.Request));
            }
        }

        #region Utils

        /// <summary> Отправить запрос адаптера </summary>
        private static string SendRequest(
            KsDbClient client, 
            string objCode, 
            string smevVersion, 
            Smev3Mode? mode, 
            string operationName,
            string envelope)
        {
            // The version alone decides the source of the address. For example, a stored row with
            // no version gets '2' from GetLastRequestData, so its address is read through
            // GetUriSmev with the object code.
            var uri = SmevVersions.IsSmev3(smevVersion) ? GetUriSmev3(client, mode) : GetUriSmev(client, objCode);

            return SoapRequestHelper.Request(uri, null, operationName, envelope);
        }

        public static string GetUriSmev3(KsDbClient client, Smev3Mode? mode)
        {
            // A null mode can only come from the envelope path, because LastRequestData always
            // fills a mode.
            if (mode == null)
            {
                throw new Exception("Не указан режим работы в СМЭВ 3");
            }

            // The address is the ServiceAdr of the SMEV 3 settings loaded for that mode.
            return Smev3Nastr.LoadNastr(client, mode.Value).ServiceAdr;
        }

        private static string GetUriSmev(KsDbClient client, string objCode)
        {
            return GetUri(client, objCode, "NASTR_SERVICE_ADR");
        }

        /// <summary> Получить адрес описания веб сервиса </summary>
        private static string GetUri(KsDbClient client, string objCode, string propCode)
        {
            // The value is read as a setting shared by all users (COMMON_TO_ALL, -1), not per
            // user. An empty value stops the send.
            var uri = client.GetValue(objCode, propCode, SettingsUser.COMMON_TO_ALL);
            if (string.IsNullOrEmpty(uri))
            {
                throw new Exception("Не указан адрес описания веб сервиса");
            }

            return uri;
        }

        /// <summary>
        /// Holds the single row that GetLastRequestData returns.
        /// </summary>
        private class LastRequestData
        {
            public bool Exists { get; }
            public string Request { get; }
            public string SmevVersion { get; }
            public Smev3Mode Smev3Mode { get; }

            internal LastRequestData(DataSet data)
            {
                // Anything other than exactly one table with exactly one row counts as not found.
                // That includes a join that returns several document rows for the link, and in
                // that case the other properties stay null or default.
                if (data == null || data.Tables.Count != 1 || data.Tables[0].Rows.Count != 1)
                {
                    Exists = false;
                    return;
                }

                var row = data.Tables[0].Rows[0];
                Request = row["request"].GetDefaultIfNullOrDBNullOrEmpty<string>();
                SmevVersion = row["smev_version"].GetDefaultIfNullOrDBNullOrEmpty<string>();
                // A missing mode becomes TestEnv. For a SMEV 2 adapter this value is carried along
                // but never used, because the address then comes from the object code.
                Smev3Mode = (Smev3Mode)row["smev_3_mode"].GetValueIfNullOrDBNullOrEmpty((int)Smev3Mode.TestEnv);
                // Exists means only that the stored request text is not empty.
                Exists = !string.IsNullOrEmpty(Request);
            }
        }
        #endregion

        #region certificate

        /// <summary> Получить сертификат КИС </summary>
        public static X509Certificate2 GetCertificate(KsDbClient client)
        {
            // The certificate is looked up by the shared NASTR_IS_CERTIFICATE setting in the
            // LocalMachine "My" store.
            var certificate =
                CertificateUtils.GetCertificate(
                    client.GetValue("NASTR_SMEV", "NASTR_IS_CERTIFICATE", SettingsUser.COMMON_TO_ALL), StoreName.My, StoreLocation.LocalMachine);

            if (certificate == null)
            {
                throw new CertificateException(CertificateError.NotFound, null);
            }

            var now = DateTime.Now;
            // NotBefore and NotAfter are local times, so they are compared with DateTime.Now
            // rather than UTC.
            if (now < certificate.NotBefore || now > certificate.NotAfter)
            {
                throw new CertificateException(CertificateError.NotValid, certificate);
            }

            return certificate;
        }

        #endregion

        #region Смев3

        public Smev3Nastr GetSmev3Nastr(CommandArguments arguments)
        {
            // Argument 0 is cast directly to a mode, without the null check that GetUriSmev3
            // makes.
            var mode = (Smev3Mode)arguments[0];
            using (var client = new KsDbClient(arguments))
            {
                return Smev3Nastr.LoadNastr(client, mode);
            }
        }

        #endregion

        #region Последний запрос

        private static void SaveLastRequest(KsDbClient client, int link, string request)
        {
            string parLink;
            client.AddParameter("LinkCome", link, out parLink);
            string parRequest;
            client.AddParameter("Request", request, out parRequest);

            // Inserts or updates one row per link, with object REFERENCE_COME_LAST_REQUEST and
            // name 'Запрос', inside a transaction. A second save overwrites the first, and
            // xact_abort rolls back the whole batch on error.
            var query = $@"
set xact_abort on

begin transaction

declare @REFERENCE_COME_LAST_REQUEST int
set @REFERENCE_COME_LAST_REQUEST = dbo.obj_id('REFERENCE_COME_LAST_REQUEST')

if exists(select * from dbo.r_come_doc where (link_up = {parLink}) and (object = @REFERENCE_COME_LAST_REQUEST) and (name = 'Запрос'))
begin
    update dbo.r_come_doc
    set value = {parRequest}
    where (link_up = {parLink})
      and (object = @REFERENCE_COME_LAST_REQUEST)
      and (name = 'Запрос')
end
    else
begin
    insert into dbo.r_come_doc (link_up, object, name, value)
    select
        link_up = {parLink},
        object = @REFERENCE_COME_LAST_REQUEST,
        name = 'Запрос',
        value = {parRequest}
end

commit transaction
";

            client.ExecuteNonQueryText(query);
        }

        private static LastRequestData GetLastRequestData(KsDbClient client, int link)
        {
            string parLink;
            client.AddParameter("LinkCome", link, out parLink);

            // Starts from a one-row derived table that holds the link, so a row comes back even
            // when there is no adapter or document. The document join filters by object but not by
            // name.
            var query = $@"
select
    d.value as request,
    coalesce(sv.version, '2') as smev_version,
    s3m.mode as smev_3_mode
from
(
    select
        {parLink} as link
) as c
left join dbo.r_adapter as a on (a.link = c.link)
    left join dbo.SmevVersion as sv on (sv.link = a.smev_version)
    left join dbo.Smev3Mode as s3m on (s3m.link = a.smev_3_mode)
left join dbo.r_come_doc as d on (d.link_up = c.link) and (d.object = dbo.obj_id('REFERENCE_COME_LAST_REQUEST'))";

            var data = client.ExecuteDataSetText(query);
            // The parameters are cleared so that the same client can be used again for the send
            // that follows.
            client.ClearParameters();

            return new LastRequestData(data);
        }
        #endregion

        #region Версия СМЭВ 3

        public ObjectResult<string> GetSmev3Verson(CommandArguments arguments)
        {
            var mode = (Smev3Mode)arguments[0];
            using (var client = new KsDbClient(arguments))
            {
                // GetUriSmev3 already throws for a null mode. This check catches an empty
                // ServiceAdr.
                var uri = GetUriSmev3(client, mode);
                if (string.IsNullOrEmpty(uri))
                {
                    throw new Exception("Не указан адрес описания веб сервиса");
                }

                var proxy = new Smev3Client(new WebServiceUri(uri) { Proxy = null });
                // The version is filled on the proxy by this call, which is why it is read only
                // afterwards.
                proxy.GetWebServiceInfo();

                return GetSmev3VersionString(proxy.Smev3Version);
            }
        }

        public static string GetSmev3VersionString(Smev3Version version)
        {
            // Maps each supported version to its dotted string. Only these three values are known.
            var versions = new[]
            {
                new Tuple<Smev3Version, string>(Smev3Version.Version311, "3.1.1"),
                new Tuple<Smev3Version, string>(Smev3Version.Version312, "3.1.2"),
                new Tuple<Smev3Version, string>(Smev3Version.Version313, "3.1.3")
            };

            // For example, Version312 gives "3.1.2". Any other value gives null and ends in the
            // exception below.
            var result = versions.Where(x => x.Item1 == version).Select(x => x.Item2).FirstOrDefault();
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            throw new Exception("Ошибка сопоставления версии СМЭВ 3.");
        }

        #endregion
    }
}
