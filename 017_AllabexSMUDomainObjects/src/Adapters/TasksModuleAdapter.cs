/*
 * Command handlers for request tasks, mostly thin wrappers that read positional values from
 * CommandArguments, open a database client and call stored procedures or short SQL batches.
 * Several handlers pass a list of links to SQL the same way: they register a RID parameter, write
 * the links into a temporary set keyed by it, query through it, and remove those rows in a finally
 * block. The EGRP send and status handlers work without the database: they find a certificate by
 * serial number in the machine store, sign the SOAP header of the caller's request and post it to
 * the given URL. InsertComeState is the shared routine that appends a status row to a request's
 * history. It is public and static, so it is used both by SaveEgprStatus and from outside the
 * class.
 */
namespace Allabex.SMU.DomainObjects.Adapters
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Xml;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Permissions;
    using System.Security.Principal;

    using Data;
    using Data.Smev;
    using Data.Smev.Platform;

    using Core.Data;
    using Core.DomainObjects;
    using Core.DomainObjects.Adapters;

    using Extensions;
    using DomainObjects.Utils;

    using WS;

    using Allabex.Core.Data.Client;
    using Allabex.SMU.Utils;
    using Allabex.SMU.Utils.Extensions;

    /// <summary>
    /// Методы адаптера для задач.
    /// </summary>
    public class TasksModuleAdapter : CommandAdapter<TasksModuleAdapter>
    {
        /// <summary>
        /// Параметр пользователя для настроек поиска персональных сертификатов в ЕСИА.
        /// </summary>
        private const string NASTR_PERSONAL_CERTIFICATE_SELECT_TYPE = "NASTR_PERSONAL_CERT_SEL_TYPE";

        /// <summary>
        /// Параметр пользователя для хранения SN выбранного по умолчанию персонального сертификата в ЕСИА.
        /// </summary>
        private const string NASTR_PERSONAL_CERTIFICATE = "NASTR_PERSONAL_CERTIFICATE";

        /// <summary>
        /// Ид пользователя для хранения настроек поиска сертификата.
        /// </summary>
        private const int NASTR_PERSONAL_CERTIFICATE_USER_TYPE = 0;

        /// <summary>
        /// Адаптер для работы с базовыми данными системы
        /// </summary>
        public static BaseDataAdapter BaseDataAdapter
        {
            get { return Singleton.GetInstanse<BaseDataAdapter>(); }
        }

        /// <summary>
        /// Получает настройки поиска персонального сертификата в ЕСИА.
        /// </summary>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Настройки поиска персонального сертификата в ЕСИА.</returns>
        public PersonalCertificateNastr GetPersonalCertificateNastr(CommandArguments arguments)
        {
            // The first argument is the object code under which the settings are kept; it is
            // passed on as objCode.
            var userType = (string)arguments[0];

            using (var client = new KsDbClient(arguments))
            {
                // The result is returned from inside the using block, so the client is disposed
                // only after both settings have been read.
                return GetPersonalCertificateNastr(client, userType);
            }
        }

        /// <summary>
        /// Получает настройки поиска персонального сертификата в ЕСИА.
        /// </summary>
        /// <param name="client">Клиент.</param>
        /// <param name="objCode">Код объекта.</param>
        /// <returns>Настройки поиска персонального сертификата в ЕСИА.</returns>
        private static PersonalCertificateNastr GetPersonalCertificateNastr(
            KsDbClient client,
            string objCode)
        {
            // Blank codes are rejected before any database call, so no settings are read or
            // written for an empty or whitespace code.
            if (string.IsNullOrWhiteSpace(objCode))
            {
                throw new ArgumentNullException("objCode");
            }

            var result = new PersonalCertificateNastr();

            // Reads the certificate selection setting for the current user; zero is handled as
            // "not configured yet".
            var certificateSelectType = client.GetCaseValue(
                objCode,
                NASTR_PERSONAL_CERTIFICATE_SELECT_TYPE,
                SettingsUser.CURRENT_USER);

            // Example: a user with no stored setting reads 0 here, gets the default written, and
            // the call returns AlwaysAsk; the next call reads a non-zero value and takes the else
            // branch.
            if (certificateSelectType == 0)
            {
                // Writes the default setting definition for the current user so that later reads
                // return a non-zero case value.
                client.SetValue(
                    objCode,
                    NASTR_PERSONAL_CERTIFICATE_SELECT_TYPE,
                    "1#Всегда спрашивать#Запоминать выбранный",
                    SettingsUser.CURRENT_USER);

                result.CertificateType = CertificateSelectType.AlwaysAsk;
            }
            else
            {
                // Any non-zero stored value is cast straight to the enum; the cast does not check
                // that the value is a defined member.
                result.CertificateType = (CertificateSelectType)certificateSelectType;
            }

            // The default serial number is read for both branches, so on the first call it holds
            // whatever the store returns for an unset value.
            result.CertificateSN = client.GetValue(
                objCode,
                NASTR_PERSONAL_CERTIFICATE,
                SettingsUser.CURRENT_USER);

            return result;
        }

        /// <summary>
        /// Сохраняет настройки поиска персонального сертификата в ЕСИА.
        /// </summary>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Пустой результат.</returns>
        public EmptyResult SavePersonalCertificateNastr(CommandArguments arguments)
        {
            // Argument order is fixed: object code first, serial number second.
            var objCode = (string)arguments[0];
            var certificateSN = (string)arguments[1];

            using (var client = arguments.GetDbClient())
            {
                // Both values are checked in the static overload before anything is written.
                SavePersonalCertificateNastr(client, objCode, certificateSN);
            }

            return EmptyResult.Result;
        }

        /// <summary>
        /// Сохраняет настройки поиска персонального сертификата в ЕСИА.
        /// </summary>
        /// <param name="client">Клиент.</param>
        /// <param name="objCode">Код объекта.</param>
        /// <param name="certificateSN">Серийный номер сертификата.</param>
        private static void SavePersonalCertificateNastr(
            KsDbClient client,
            string objCode,
            string certificateSN)
        {
            if (string.IsNullOrWhiteSpace(objCode))
            {
                throw new ArgumentNullException("objCode");
            }

            // An empty serial number is rejected, so this method cannot clear the saved
            // certificate.
            if (string.IsNullOrWhiteSpace(certificateSN))
            {
                throw new ArgumentNullException("certificateSN");
            }

            // Only the serial number is saved; the selection type stays as it was.
            client.SetValue(
                objCode,
                NASTR_PERSONAL_CERTIFICATE,
                certificateSN,
                SettingsUser.CURRENT_USER);
        }
        
        /// <summary>
        /// Экспорт ЭОД в Росреестр в режиме выписки КПТ
        /// </summary>
        /// <param name="arguments">Аргументы для экспорта</param>
        /// <returns>Html-код результата экспорта</returns>
        public HtmlResult EodRosreestrKptOut(CommandArguments arguments)
        {
            // The RID comes from the caller here rather than being generated, so the caller
            // decides the key for the temporary link set.
            var guid = arguments.GetArgument<Guid>(0);
            var links = arguments.GetArgument<List<int>>(1);

            // The client, with its RID parameter, has to stay open through the insert, the
            // procedure call and the cleanup, which all share the same key.
            using (var client = arguments.GetDbClient())
            {
                // Параметр RID для этой транзакции
                var parametr = client.AddParameter("RID", guid);

                try
                {
                    // The links are written into the temporary set under this RID before the
                    // procedure runs, so it can read them through the RID parameter.
                    client.InsertSysLinks(parametr, links);
                    DataSet dataSet = client.ExecuteDataSetSp("dbo.msu_eod_rosreestr_kpt_out", 1);
                    // The HTML is built from the data set before the finally block runs, so the
                    // links are still in place while it is generated.
                    return client.GetHtmlCode(dataSet, 1);
                }
                finally
                {
                    // Runs on success and on failure, so rows keyed by this RID never stay in the
                    // temporary set.
                    client.DeleteSysLinks(parametr);
                }
            }
        }
        
        /// <summary>
        /// Получение информации о подшитых документах
        /// </summary>
        /// <param name="arguments">Аргументы команды</param>
        /// <returns>Результат</returns>
        public DataResult GetDocImages(CommandArguments arguments)
        {
            var link = arguments.GetArgument<int>(0);
            // The parameter is made from the arguments and passed explicitly, because this call
            // has no client of its own.
            var parameterLink = arguments.CreateParameter("linkDoc", link);
            
            // The result is cast to DataResult directly, without wrapping.
            var result = arguments.ExecuteDataSetSp("dbo.MsuDocImagesList", 0, new[] {parameterLink});

            return (DataResult)result;
        }
        
        /// <summary>
        /// Сохранение объектов в дополнительном сохранятеле данных
        /// </summary>
        /// <param name="arguments">Аргументы команды</param>
        /// <returns>Результат</returns>
        public EmptyResult MsuDocsOthersSaveStage(CommandArguments arguments)
        {
            var links = arguments.GetArgument<List<int>>(0);
            // A new RID per call keeps concurrent calls from seeing each other's links.
            var rid = Guid.NewGuid();

            using (var client = arguments.GetDbClient())
            {
                // Параметр RID для этой транзакции
                var parametr = client.AddParameter("RID", rid);

                try
                {
                    client.InsertSysLinks(parametr, links);
                    // The procedure takes its input only from the links keyed by the RID; no other
                    // parameter is passed.
                    client.ExecuteNonQuerySp("dbo.MsuDocsOthersSaveStage");

                    return EmptyResult.Result;
                }
                finally
                {
                    // The cleanup runs even when the procedure throws, and before the client is
                    // disposed.
                    client.DeleteSysLinks(parametr);
                }
            }
        }

        /// <summary>
        /// сохранение входящего номера для запроса в Росреестр
        /// </summary>
        /// <param name="arguments">аргументы</param>
        /// <returns></returns>
        public EmptyResult SaveRosreestrRequestID(CommandArguments arguments)
        {
           
            var dataset = arguments.GetArgument<DataSet>(0);
            var requestNumber = arguments.GetArgument<string>(1);
            var refId = arguments.GetArgument<string>(2);

            // The link is taken from the first row of the first table; a data set with no tables
            // or an empty first table throws here, before any database call.
            var link = dataset.Tables[0].Rows[0]["LINK"];

            using (var client = arguments.GetDbClient())
            {
                client.AddParameter("requestNumber", requestNumber);
                // The send date is the server's local time at the moment of saving, not a value
                // from the caller.
                client.AddParameter("sendDate", DateTime.Now);
                client.AddParameter("link", link);
                client.AddParameter("refId", refId);
                
                // All four values reach the procedure only as parameters registered on the client
                // just before.
                client.ExecuteNonQuerySp("dbo.msu_extract_sub_save_number");
            }

            return EmptyResult.Result;
        }

       /// <summary>
       /// получение ответа на запрос из росреестра
       /// </summary>
       /// <param name="arguments">аргументы</param>
       /// <returns>дата сет с данными из базы</returns>
        public DataResult GetRosreestrRequestAnswer(CommandArguments arguments)
        {
            // The link arrives as a string and is bound as a parameter, so the query text holds
            // only its placeholder name.
            var link = arguments.GetArgument<string>(0);

            using (var client = arguments.GetDbClient())
            {
                string paramLinkCome;
                // The out value is the placeholder name that has to be embedded in the SQL text
                // below.
                client.AddParameter("Link", link, out paramLinkCome);

                // Only incoming documents of the MSU_EXTRACT_SUBJECT type are returned for the
                // given parent link.
                string sql = "select value from dbo.smev_come_doc where (link_up = " + paramLinkCome + ") and (obj_code = 'MSU_EXTRACT_SUBJECT')";

              
                return (DataResult) client.ExecuteDataSetText(sql, 1); 
            }
        }

        /// <summary>
        /// Отбор ссылок заявлений в статусах «Сохранена» и «Проект»
        /// </summary>
        /// <param name="arguments">Аргументы команды</param>
        /// <returns>Результат</returns>
        public ObjectResult<List<int>> GetNewRows(CommandArguments arguments)
        {
            // Ссылки заявлений
            var links = (List<int>)arguments[0];
            // Status names are compared as text against the request type names in the database, so
            // they have to match exactly.
            var statuses = new List<string> { "Сохранена", "Проект" };

            // The helper returns the links in the input that pass the status filter and the access
            // check.
            return FilterAdaptersByStatus(arguments, links, statuses);
        }

        /// <summary>
        /// Отбор ссылок заявлений в статусе «Исполнена»
        /// </summary>
        /// <param name="arguments">Аргументы команды</param>
        /// <returns>Результат</returns>
        public ObjectResult<List<int>> GetLinksDoneRequests(CommandArguments arguments)
        {
            // Ссылки заявлений
            var links = (List<int>)arguments[0];
            // Same filtering as GetNewRows, but with a single status.
            var statuses = new List<string> { "Исполнена" };

            return FilterAdaptersByStatus(arguments, links, statuses);
        }

        /// <summary>
        /// Фильтрация существующих заявлений по статусу
        /// </summary>
        /// <param name="arguments">Аргументы команды</param>
        /// <param name="links">Ссылки для фильтрации</param>
        /// <param name="statuses">Допустимые статусы</param>
        /// <returns>Результат</returns>
        private static List<int> FilterAdaptersByStatus(CommandArguments arguments,
                                                        List<int> links,
                                                        IEnumerable<string> statuses)
        {
            // A null or empty list returns an empty result without opening a connection.
            if (links == null || links.Count == 0)
            {
                return new List<int>();
            }

            using (var client = arguments.GetDbClient())
            {
                // Ключ для заполнения #SysLink
                var transactionId = Guid.NewGuid();

                // Параметр RID для этой транзакции
                string paramRid;
                // The out value is the placeholder that the table functions in the SQL below are
                // called with.
                var parametr = client.AddParameter("RID", transactionId, out paramRid);

                try
                {
                    // Заполняем временную таблицу (#SysLink) ссылками
                    client.InsertSysLinks(parametr, links);

                    // Заполняем временную таблицу (#SysValues) значениями
                    var values = statuses.Select(val => new KeyValuePair<string, object>("Statuses", val)).ToList();
                    // Each status goes in as a Statuses entry keyed by the same RID, so the SQL
                    // can join on it like the links.
                    client.InsertSysValues(parametr, values);

                    // A link is kept only when it exists as a request, is in the RID's link set,
                    // its MO is in the current user's MO access list, and the name of its last
                    // state is one of the statuses. Example: links 5, 7 and 9 with statuses Saved
                    // and Project, where 7's last state is Done, give 5 and 9 if the user can see
                    // both. The query has no ORDER BY, so the output order is not guaranteed.
                    var sql = @"
select
    a.link
from dbo.r_adapter as a
inner join dbo.SysLink(" + paramRid + @") as sl on (sl.link = a.link)
inner join dbo.msu_current_user_mo_access() as cumoa on (cumoa.link = a.mo_link)
inner join dbo.LastComeState as lcs on (lcs.come = a.link)
    inner join dbo.r_type as t on (t.link = lcs.req_typ)
    inner join dbo.SysValues(" + paramRid + ") as sv on (sv.varchar = t.name)";

                    var result = client.ExecuteDataSetText(sql, 1);

                    // Each returned link value is converted to int with the To extension.
                    return result.Tables[0].Rows
                        .Cast<DataRow>()
                        .Select(row => row["link"].To<int>())
                        .ToList();
                }
                finally
                {
                    // Удяляем объекты из временных таблиц
                    client.DeleteSysLinks(parametr);
                    // The values are removed after the links, in the same finally block, so both
                    // temporary sets are cleared even when the query fails.
                    client.DeleteSysValues(parametr);
                }
            }
        }

        /// <summary>
        /// Получить данные для редактирования запроса
        /// </summary>
        /// <param name="arguments">Аргументы команды</param>
        /// <returns>данные для дальнейшийешего редактирования запроса</returns>
       public DataResult GetEditData(CommandArguments arguments)
        {
            var link = arguments.GetArgument<int>(0);
           using (var client = arguments.GetDbClient())
           {
               client.AddParameter("link", link);
               // Only the link is passed; the procedure returns the data used to edit the request.
               var result = client.ExecuteDataSetSp("dbo.msu_extract_sbj_edit", 2);
               return (DataResult)result;
           } 
        }
       

        /// <summary>
        /// Сохранение ответа из росреестра на запрос
        /// </summary>
        /// <param name="arguments">Аргументы команды</param>
        /// <returns>Результат</returns>
        public EmptyResult SaveRosreestrResponseDoc(CommandArguments arguments)
        {
            // The document content arrives as a string and is passed on to the procedure
            // unchanged.
            var bytes = arguments.GetArgument<string>(0);
            var reqNum = arguments.GetArgument<string>(1);
            var fileName = arguments.GetArgument<string>(2);
            using (var client = arguments.GetDbClient())
            {
                client.AddParameter("bytes", bytes);
                client.AddParameter("reqNum", reqNum);
                client.AddParameter("fileName", fileName);

                // The response is saved under the request number and file name; the request itself
                // is not looked up here.
                client.ExecuteNonQuerySp("dbo.msu_extract_sub_save_doc");
            }

            return EmptyResult.Result;
        }
     
        /// <summary>
        /// Записать статус запроса из ЕГРП
        /// </summary>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Результат.</returns>
        public EmptyResult SaveEgprStatus(CommandArguments arguments)
        {
            var link = arguments.GetArgument<int>(0);
            var stateName = arguments.GetArgument<string>(1);
           
           
            using (var client = arguments.GetDbClient())
            {
                // The status is stored by name; the type link is looked up in the SQL that
                // InsertComeState builds.
                InsertComeState(client, link, stateName);
            }

            return EmptyResult.Result;
        }

        /// <summary>
        /// Получить информацию о запросе
        /// </summary>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Информацию о запросе .</returns>
        public DataResult GetRequestInfo(CommandArguments arguments)
        {
            var link = arguments.GetArgument<int>(0);

            using (var client = arguments.GetDbClient())
            {
                client.AddParameter("link", link);
                
                // The link is the only parameter of the procedure.
                var result = client.ExecuteDataSetSp("dbo.MsuExtractSbjGetRequestInfo", 1);
                return (DataResult) result;
            }
        }

        /// <summary>
        /// Обработать входящие данные ЕГРП по заявке
        /// </summary>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Результат обработки.</returns>
        public DataResult EGRPRequestIn(CommandArguments arguments)
        {
            var link = arguments.GetArgument<int>(0);
            var guid = arguments.GetArgument<Guid>(1);

            // The current timeout is saved so the outer finally can put it back on the shared
            // arguments object.
            int oldTimeout = arguments.ConnectionSettings.CommandTimeout;

            try
            {
                // It is raised to 10800 (three hours if counted in seconds) before GetDbClient is
                // called, and restored only after the client is disposed, so the raised value
                // covers the whole life of the client.
                arguments.ConnectionSettings.CommandTimeout = 10800;

                using (var client = arguments.GetDbClient())
                {
                    try
                    {
                        client.AddParameter("LinkCome", link);
                        client.AddParameter("Guid", guid);

                        // The guid goes to the procedure along with the request link and is used
                        // again below for cleanup.
                        var result = client.ExecuteDataSetSp("dbo.MsuEgrpRequestIn", 1);
                        return (DataResult)result;
                    }
                    finally
                    {
                        // Images keyed by the guid are deleted whether the procedure succeeds or
                        // fails, while the client is still open.
                        MsuEodImagesAdapter.MsuEodImagesDelete(client, guid);
                    }
                }
            }
            finally
            {
                // Runs after the inner using has disposed the client, so later commands from these
                // arguments use the old timeout.
                arguments.ConnectionSettings.CommandTimeout = oldTimeout;
            }
        }

        /// <summary>
        /// Отправить запрос в ЕГРП
        /// </summary>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Результат.</returns>
        public ObjectResult<string> SendEgrpRequest(CommandArguments arguments)
        {
            var smevRequestUrl = arguments.GetArgument<string>(0);
            var request = arguments.GetArgument<string>(1);
            // Argument order: service URL, unsigned SOAP request text, serial number of the
            // signing certificate.
            var certificateSN = arguments.GetArgument<string>(2);

            string errorResult = string.Empty;

            // Загружаем сертификат
            X509Certificate2 certificate;

            var certStore = new System.Security.Cryptography.X509Certificates.X509Store(
                StoreName.My, StoreLocation.LocalMachine);

            try
            {
                // OpenExistingOnly opens the LocalMachine personal store without creating it when
                // it is missing.
                certStore.Open(System.Security.Cryptography.X509Certificates.OpenFlags.OpenExistingOnly);

                // With validOnly set to false, expired or untrusted certificates are also matched
                // by serial number.
                var certs = certStore.Certificates.Find(
                    X509FindType.FindBySerialNumber,
                    certificateSN,
                    false);
                // Zero matches and several matches both end the call with an error text instead of
                // sending the request.
                if (certs.Count != 1)
                {
                    errorResult = "Certificat not found";
                    return new ObjectResult<string>(errorResult);
                }

                certificate = certs[0];
            }
            finally
            {
                // The store is closed on every path, including the early return above.
                certStore.Close();
            }

            var soapRequestDocument = new XmlDocument();
            // LoadXml throws on malformed text, before any signing or sending happens.
            soapRequestDocument.LoadXml(request);

            // Подписываем запрос
            SoapHeaderUtils.SignXmlSoapHeader(soapRequestDocument, new List<SmevCertificate>
                {
                    new SmevCertificate                        
                        {
                            Autor = "http://smev.gosuslugi.ru/actors/smev",
                            Certificate = certificate
                        }
                });

            // The signed document is serialized again so the signature is part of the text that is
            // sent.
            var signedSoapRequest = soapRequestDocument.ToXmlString();

            // The request is posted with the CreateRequest action, and the raw reply text is
            // returned.
            var soapResult = SoapRequestHelper.Request(smevRequestUrl, null, "CreateRequest", signedSoapRequest);

            return errorResult == string.Empty ? soapResult : errorResult;
        }

        /// <summary>
        /// Получить статус запроса на выписку из ЕГРН.
        /// </summary>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Результат.</returns>
        public ObjectResult<string> GetEgrpStatus(CommandArguments arguments)
        {
            var smevRequestUrl = arguments.GetArgument<string>(0);
            var request = arguments.GetArgument<string>(1);
            var certificateSN = arguments.GetArgument<string>(2);
            var errorResult = string.Empty;

            // Загружаем сертификат
            X509Certificate2 certificate;

            // This constructor opens the personal store of the local machine, which is the same
            // store SendEgrpRequest names explicitly.
            var certStore = new X509Store(StoreLocation.LocalMachine);

            try
            {
                // The store is opened read-only; a store that does not exist makes Open throw.
                certStore.Open(OpenFlags.ReadOnly);

                var certs = certStore.Certificates.Find(
                    X509FindType.FindBySerialNumber,
                    certificateSN,
                    false);
                // As in SendEgrpRequest, the lookup has to give exactly one certificate, or the
                // error text is returned.
                if (certs.Count != 1)
                {
                    errorResult = "Certificat not found";
                    return new ObjectResult<string>(errorResult);
                }

                certificate = certs[0];
            }
            finally
            {
                certStore.Close();
            }

            var soapRequestDocument = new XmlDocument();
            soapRequestDocument.LoadXml(request);

            // Подписываем запрос
            SoapHeaderUtils.SignXmlSoapHeader(soapRequestDocument, new List<SmevCertificate>
                {
                    new SmevCertificate
                        {
                            Autor = "http://smev.gosuslugi.ru/actors/smev",
                            Certificate = certificate
                        }
                });

            var signedSoapRequest = soapRequestDocument.ToXmlString();

            // Only the SOAP action differs from SendEgrpRequest: the same signing path, posted as
            // GetStatus.
            var soapResult = SoapRequestHelper.Request(smevRequestUrl, null, "GetStatus", signedSoapRequest);

            return errorResult == string.Empty ? soapResult : errorResult;
        }
        
        /// <summary>
        /// Сохраняет статус заявки в базу.
        /// </summary>
        /// <param name="client">Клиент.</param>
        /// <param name="linkCome">Ссылка корня.</param>
        /// <param name="stateName">Наименование статуса.</param>
        /// <param name="date">Дата статуса.</param>
        public static void InsertComeState(KsDbClient client, int linkCome, string stateName, DateTime? date = null)
        {
            // Links must be positive and state names non-empty; both checks throw before any
            // parameter is touched.
            if (linkCome <= 0)
            {
                throw new ArgumentException("Некорректное значение идентификатора заявки");
            }

            if (String.IsNullOrEmpty(stateName))
            {
                throw new ArgumentException("Некорректное значение статуса заявки");
            }

            // Parameters already on the client are cleared first, because the client comes from
            // the caller and may still carry parameters from earlier calls.
            client.ClearParameters();

            string paramLinkCome;
            client.AddParameter("LinkCome", linkCome, out paramLinkCome);

            string paramStateName;
            client.AddParameter("StateName", stateName, out paramStateName);

            string paramDate;
            // The date parameter is always registered, even when it is null and the SQL does not
            // use it.
            client.AddParameter("Date", date, out paramDate);

            // A missing date uses the database server's getdate(), not the clock of the
            // application server.
            string sparamDate = date == null ? "getdate()" : paramDate;

            // The type is found by name in a scalar subquery. Example: linkCome 42, name
            // "Исполнена", no date gives a row for request 42 with that type's link and the
            // server's current time. An unknown name makes the subquery return NULL for req_typ.
            var sqlQuery = @"
insert into dbo.r_state (come, req_typ, date)
select
    come = " + paramLinkCome + @",
    req_typ = (select link from dbo.r_type where name = " + paramStateName + @"),
    date = " + sparamDate;

            client.ExecuteNonQueryText(sqlQuery);
            // Parameters are cleared again so the caller's later commands on this client do not
            // inherit them.
            client.ClearParameters();
        }

        /// <summary>
        /// Получить информацию о запрос и его ответы
        /// </summary>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>DataSet[0] - запрос, DataSet[1] - ответы в хронологическом порядке.</returns>
        public ObjectResult<DataSet> GetResponseInfo(CommandArguments arguments)
        {
            var link = (int)arguments[0];
            using (var client = arguments.GetDbClient())
            {
                string paramId;
                client.AddParameter("Link", link, out paramId);

                // One batch holds two SELECT statements, giving the two tables the summary
                // describes: the request first, then its responses ordered by
                // received_response_date.
                var query =
                    @"
SELECT * FROM dbo.SMEV_3_OUT_REQUEST WHERE (link = " + paramId + @")
SELECT * FROM dbo.SMEV_3_IN_RESPONSE WHERE (link_out_request = " + paramId + @") ORDER BY received_response_date
";
                DataSet result = client.ExecuteDataSetText(query, 2);
                return result;
            }
        }
        
        /// <summary>
        /// Сохраняет установленную связь между запросом потребителя и ответом поставщика.
        /// </summary>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Результат.</returns>
        public EmptyResult Smev3InRequestOutReqSave(CommandArguments arguments)
        {
            var linkInReq = (int)arguments[0];
            var linkOutReq = (int)arguments[1];

            using (var client = arguments.GetDbClient())
            {
                client.AddParameter("LinkInReq", linkInReq);
                client.AddParameter("LinkOutReq", linkOutReq);

                // The procedure receives both links as parameters and records the link between the
                // incoming request and the outgoing one.
                client.ExecuteNonQuerySp("dbo.R_SMEV3_IN_REQUEST_OUT_REQ_SAVE");
            }

            return EmptyResult.Result;
        }

        /// <summary>
        /// Получает данные ЕФТХБ по персоне и запросу.
        /// </summary>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Найденные данные.</returns>
        public ObjectResult<DataSet> EfthbFindData(CommandArguments arguments)
        {
            var linkPerson = (int)arguments[0];
            var linkReq = (int)arguments[1];

            using (var client = arguments.GetDbClient())
            {
                client.AddParameter("LinkPerson", linkPerson);
                client.AddParameter("LinkReq", linkReq);

                // The person and request links are the only parameters of the procedure.
                DataSet result = client.ExecuteDataSetSp("dbo.EfthbFindData", 1);
                return result;
            }
        }

        /// <summary>
        /// Выбирает статистическую информацию об услуге из БД
        /// </summary>
        /// <param name="arguments">Аргументы команды.</param>
        /// <returns>Статистическую информацию.</returns>
        public ObjectResult<DataSet> PguDictUploadGetData(CommandArguments arguments)
        {
            var mode = (int)arguments[0];

            using (var client = arguments.GetDbClient())
            {
                // Устанавливаем временно в режим, где имена полей возвращаются 
                // в том же виде, в котором хранятся в БД.
                // Так как проименована в коде взаимодействия ВСпГУ
                var originalMode = DataProvider.ColumnNamesCaseMode;

                try
                {
                    // The mode is set inside the try, so the finally block restores it even when
                    // the call fails.
                    DataProvider.ColumnNamesCaseMode = DataProvider.ColumnNamesCaseModes.Same;

                    client.AddParameter("Mode", mode);

                    DataSet result = client.ExecuteDataSetSp("dbo.PGU_DICT_UPLOAD_GET_DATA", 1);
                    return result;
                }
                finally
                {
                    // Restored before the client is disposed, so later queries get the original
                    // column-name casing again.
                    DataProvider.ColumnNamesCaseMode = originalMode;
                }
            }
        }

        /// <summary>
        /// Получение html-кода для печати
        /// </summary>
        /// <param name="arguments">Аргументы команды</param>
        /// <returns>Html-код для печати</returns>
        public HtmlResult GetHtmlCode(CommandArguments arguments)
        {
            var dataSet = (DataSet)arguments[0];

            using (var client = arguments.GetDbClient())
            {
                // The data set from the caller goes to the client unchanged; this overload is
                // called without the number argument that EodRosreestrKptOut passes.
                return client.GetHtmlCode(dataSet);
            }
        }
    }
}
