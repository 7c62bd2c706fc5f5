/*
 * Diagnoses the current user's electronic-signature setup and monitors the primary-document file
 * service. EdsCheckSert runs GetUserEdsInfo in a modal background command. GetUserEdsInfo loads
 * the user's certificate serials from the server and hands them to ChainEDS. ChainEDS narrows the
 * personal store with FilterCert, describes each certificate and passes it to CheckSert, which
 * signs a test value, uploads files when needed and asks the server to verify the signature.
 * CheckReportsAtStart warns at startup about certificates close to expiry. ImageListMonitor times
 * a test upload and download, mailing and saving the figures.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Security;
using Allabex.Core.Tasks;
using Allabex.Core.Tasks.Triggers;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Meta.DomainModels;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Images;
using Allabex.Images.FileLoader.Settings;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Settings.EDS;
using Allabex.Svod.Utils.Structures.EDS;
using Allabex.Svod.Utils.Structures.Options;
using Allabex.Svod.Utils.Utils;
using Allabex.WCF.UploadService.Client;
using Allabex.WCF.Common;
using Allabex.WinCrypto;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Meta.Views;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Core.Configuration;
using System.Diagnostics;
using Allabex.Svod.DomainModels;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Holds only static members; the three attributed methods are task entry points, and the rest
    /// are helpers called from them.
    /// </summary>
    public static class EdsTasks
    {

        #region Проверка сертификатов

        #region Api CSP
        /// <summary>
        /// Fills pbData with a parameter of an acquired provider handle; dwDataLen carries the
        /// buffer size in and the written size out, which is why the caller passes it by ref.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "CryptGetProvParam", SetLastError = true)]
        private static extern bool CryptGetProvParam(IntPtr hProv, uint dwParam, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] byte[] pbData, ref uint dwDataLen, uint dwFlags);

        /// <summary>
        /// Получение дескриптора сервиса криптографии
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "CryptAcquireContext", SetLastError = true)]
        private static extern bool CryptAcquireContext(ref IntPtr hProv, string pszContainer, string pszProvider, int dwProvType, int dwFlags);

        /// <summary>
        /// Получение списка установленных провайдеров криптографии
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "CryptEnumProviders", SetLastError = true)]
        private static extern bool CryptEnumProviders(uint dwIndex, IntPtr pdwReserved, uint dwFlags, ref uint pdwProvType, System.Text.StringBuilder pszProvName, ref uint pcbProvName);

        /// <summary>
        /// Получение списка установленных алгоритмов криптографии
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "CryptEnumProviderTypes", SetLastError = true)]
        private static extern bool CryptEnumProviderTypes(uint dwIndex, IntPtr pdwReserved, uint dwFlags, ref uint pdwProvType, System.Text.StringBuilder pszProvName, ref uint pcbProvName);
        #endregion

        #region Функции для работы с крипто про
        /// <summary>
        /// Flag for CryptAcquireContext that asks for a context without a key container, so
        /// provider parameters can be queried when the user has no key; it is written as a signed
        /// int because the import declares dwFlags as int.
        /// </summary>
        private const int CRYPT_VERIFYCONTEXT = -268435456;

        /// <summary>
        /// Получение данных об инсталлированной лицензии Кирпто про
        /// </summary>
        /// <returns></returns>
        private static string LicenseCrypto()
        {
            // Builds an HTML fragment with the license expiry reported by a late-bound COM object.
            // The registry scan below only chooses the argument for that call, and the argument
            // stays empty when nothing matches.
            string cryptoSrt = "";
            string userStr = string.Empty;
            Microsoft.Win32.RegistryKey reg = null;
            // An 8-byte IntPtr means a 64-bit process, so the key is opened under Wow6432Node; a
            // 32-bit process opens the plain path.
            if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr)) == 8)
            {
                reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Crypto Pro\Cryptography\CurrentVersion");
            }
            else
            {
                reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Crypto Pro\Cryptography\CurrentVersion");
            }
            if (reg != null)
            {
                // Takes the first value whose name parses as a GUID and whose data contains
                // "Crypto"; that value name is what GetExpireDate receives.
                foreach (string id in reg.GetValueNames())
                {
                    Guid g = Guid.Empty;
                    if (Guid.TryParse(id, out g) && reg.GetValue(id).ToString().IndexOf("Crypto") >= 0)
                    {
                        userStr = id;
                        break;
                    }
                }
            }
            // The object is created from its ProgID outside the try, so only an exception from
            // GetExpireDate is swallowed, and it leaves the fragment empty.
            dynamic CPCSPLicense = Activator.CreateInstance(Type.GetTypeFromProgID("CPCSPLicense.CPCSPLicense"));
            try
            {
                dynamic arr = CPCSPLicense.GetExpireDate(userStr);
                cryptoSrt += string.Format("<br/> Лицензия Crypto Pro: <b> {0} </b>", arr);
            }
            catch { }
            return cryptoSrt;
        }

        /// <summary>
        /// Returns a fixed heading followed by one bold HTML line per subkey name under the
        /// Parameters key; when the key cannot be opened, the heading is returned with nothing
        /// after it.
        /// </summary>
        private static string GetProviderCrypto()
        {
            string cryptoSrt = "";
            Microsoft.Win32.RegistryKey reg = null;
            if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr)) == 8)
            {
                reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Crypto Pro\Cryptography\CurrentVersion\Parameters");
            }
            else
            {
                reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Crypto Pro\Cryptography\CurrentVersion\Parameters");
            }
            if (reg != null)
            {
                foreach (var el in reg.GetSubKeyNames())
                {
                    cryptoSrt += string.Format("<br/><b> {0}</b>", el);
                }
            }
            return string.Format("<br/><br/> Список алгоритмов из реестра: <b> {0}</b>", cryptoSrt);
        }


        /// <summary>
        /// Получение имени сертификата
        /// </summary>
        /// <returns></returns>
        private static string GetSertName(string subject)
        {
            // Keeps only the comma-separated subject parts containing "CN=". Exactly one such part
            // yields a readable name; zero or several return the whole subject unchanged.
            var splitSubject = subject.Split(',').Where(s => s.IndexOf("CN=") >= 0).ToList();
            if (splitSubject.Count() == 1)
            {
                // Takes the text after the first '=' only, turns doubled quotes into single ones
                // and drops lone quotes. For example, CN=""Acme"" Ltd becomes "Acme" Ltd: the
                // doubled quotes are first parked as @#@ so the quote removal in between cannot
                // touch them.
                return splitSubject[0].Split('=')[1].Replace("\"\"", "@#@").Replace("\"", "").Replace("@#@", "\"");
            }
            else
            {
                return subject;
            }
        }

        /// <summary>
        /// Проверка сертификата на возможность подписания
        /// </summary>
        /// <returns></returns>
        public static string CheckSert(
            IBackgroundHandler bgHandler,
            DataSource dataSource,
            FileLoader fileLoader,
            string serialNumber,
            ReportEdsSchema reportEdsSchema,
            EdsSignSettings settings,
            string sign = null,
            string txtFileName = null,
            DataTable dtReplace = null)
        {
            // Builds a one-item signing context around the fixed string "test", so that a real
            // signature is produced with the chosen certificate and scheme without touching any
            // report.
            var signCtx = new EdsSavedFormSignContext();
            signCtx.SigningObjects = new List<IDataToSign>();
            SavedFormDataToSign dataSign = new SavedFormDataToSign() { DataToSign = "test", Schema = reportEdsSchema };
            signCtx.SigningObjects.Add(dataSign);
            // The certificate is addressed by its serial with a leading '#', the same form
            // ChainEDS strips before searching the store.
            dataSign.CertName = string.Format("#{0}", serialNumber);
            BaseCryptoService cryptoService = null;
            try
            {
                // The desktop client signs locally through a crypto service. The web client skips
                // this and relies on the sign argument produced elsewhere, so cryptoService stays
                // null on that path.
                if (!SvodApplication.IsWebClient)
                {
                    cryptoService = CryptoUtils.CreateCryptoService(signCtx, settings, dataSign.CertName);
                    if (cryptoService == null || cryptoService.Certificate == null)
                    {
                        return "Ошибки при обращении к сертификату";
                    }
                }
                // The CmsXml scheme signs the text itself; every other scheme signs a file and
                // later sends file paths instead of the data.
                if (reportEdsSchema == ReportEdsSchema.CmsXml)
                {
                    dataSign.DataToSign = "test";
                    dataSign.Sign = SvodApplication.IsWebClient ? sign : cryptoService.SignText(dataSign.DataToSign);
                }
                else
                {
                    // When no file name is given, a random name in the temp folder is used. The
                    // file is overwritten with the single line "test" in the system default
                    // encoding.
                    var txtFile = txtFileName ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    using (StreamWriter m_objSR = new StreamWriter(txtFile, false, Encoding.Default))
                    {
                        m_objSR.WriteLine("test");
                    }
                    // For the web client, the supplied signature text is stored beside the data
                    // file with a ".sig" suffix, so both clients end up with a signature file
                    // path.
                    if (SvodApplication.IsWebClient) 
                    {
                        var txtFileSign= txtFile + ".sig";
                        File.WriteAllText(txtFileSign,sign, Encoding.Default);
                        dataSign.TxtFileSignPath = txtFileSign;
                    }
                    else
                    {
                        // Local signing writes the detached signature file; the primary images
                        // directory is passed to SignFile, and the returned path is kept for the
                        // upload step.
                        dataSign.TxtFileSignPath = cryptoService.SignFile(txtFile, FileLoader.PrimaryImagesDirectoryPath);
                    }                    
                    dataSign.TxtFilePath = txtFile;
                }
            }
            catch (Exception ex)
            {
                // Adds the text of the last Win32 error when one is set, since the managed
                // exception message alone may not name the CSP failure. Zero or negative codes are
                // ignored.
                string errStr = ex.Message;
                Int32 code = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                if (code > 0)
                {
                    var codeExc = WinCrypto.WinCryptoApi.GetCryptographicException(code, "");
                    if (codeExc != null)
                    {
                        errStr = string.Format("{0} {1}", ex.Message, codeExc.Message);
                    }
                }
                // Each row of dtReplace maps a fragment (column 0) to a user-friendly text (column
                // 1). Rows are checked in order against the current text, so after a match, later
                // rows test the replacement text, not the original message.
                if (dtReplace != null)
                {
                    // преобразуем ошибку
                    foreach (DataRow dr in dtReplace.Select())
                    {
                        if (errStr.IndexOf(dr[0].ToString(), StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            errStr = dr[1].ToString();
                        }
                    }
                }
                return string.Format("Ошибка при пробной подписи. {0}", errStr);
            }
            finally
            {
                // Runs on every exit path, including the early return when the certificate is
                // missing, so the service and its certificate handle are released.
                if (cryptoService != null)
                {
                    cryptoService.Dispose();
                }
            }
            // Only file-based schemes need the data and signature on the document service, because
            // the server check receives their server paths rather than the text.
            if (reportEdsSchema != ReportEdsSchema.CmsXml)
            {
                // Загружаем на сервер файлы
                try
                {
                    fileLoader.BackgroundHandler = bgHandler;
                    // Reports upload progress in the background handler's state line as a
                    // percentage.
                    fileLoader.TransferFileProgress += (sender, e) =>
                        {
                            ModelUtils.ShowBgState(bgHandler, 0, string.Format("Загрузка {0}%", e.Percent));
                        };
                    // Upload returns the file's path on the service; that path, not the local one,
                    // goes to the server check.
                    dataSign.TxtUploadFilePath = fileLoader.Upload(dataSign.TxtFilePath);
                    if (!string.IsNullOrEmpty(dataSign.TxtFileSignPath))
                    {
                        dataSign.TxtUploadFileSignPath = fileLoader.Upload(dataSign.TxtFileSignPath);
                    }
                }
                catch (Exception ex)
                {
                    return string.Format("Ошибка при передачи файла на сервис первичных документов. {0}", ex.Message);
                }
            }
            // Server-side verification: the scheme is sent as its integer value, followed by
            // either the text and signature or the two uploaded paths, depending on the scheme.
            DataTable resultTable = LoadDataModel2.GetCheckEds(bgHandler,
                Convert.ToInt32(reportEdsSchema),
                reportEdsSchema == ReportEdsSchema.CmsXml ? dataSign.DataToSign : dataSign.TxtUploadFilePath,
                reportEdsSchema == ReportEdsSchema.CmsXml ? dataSign.Sign : dataSign.TxtUploadFileSignPath,
                new LoadDataContext2(dataSource, false));
            // The first cell of the first row is the verdict shown to the user; a null or empty
            // table becomes a fixed error message.
            return (resultTable == null || resultTable.Rows.Count == 0) ? "Ошибки при проверке подписи на сервере" : resultTable.Rows[0][0].ToString();
        }

        /// <summary>
        /// Applies up to three filters in sequence, each only when the collection is still
        /// non-empty and the setting is set. filterMsg lists just the filters that ran, so once a
        /// filter empties the collection, the message stops growing.
        /// </summary>
        private static X509Certificate2Collection FilterCert(X509Certificate2Collection col, EdsSignSettings settings,out string filterMsg)
        {

            filterMsg = "";
            if (col.Count > 0 && !string.IsNullOrEmpty(settings.EdsFilterOID))
            {
                // не пустой. Фильтруем по OID
                X509Certificate2Collection fitCol = new X509Certificate2Collection();
                // EdsFilterOID is a comma-separated list; spaces and line breaks are trimmed and
                // empty entries dropped. A certificate passes if it matches any listed application
                // policy.
                foreach (var findValue in settings.EdsFilterOID.Split(',').Select(findValue => findValue.Trim(new[] { ' ', '\r', '\n' })).Where(val => !string.IsNullOrEmpty(val)))
                {
                    // validOnly is false, so expired or untrusted certificates are kept here;
                    // validity is reported later by ChainEDS rather than hidden.
                    var enms = col.Find(X509FindType.FindByApplicationPolicy, findValue, false).GetEnumerator();
                    while (enms.MoveNext())
                    {
                        X509Certificate2 cert = enms.Current;
                        // A certificate matching several OIDs is added once, so the union carries
                        // no duplicates.
                        if (!fitCol.Contains(cert))
                        {
                            fitCol.Add(cert);
                        }
                    }
                }
                filterMsg += string.Format("Назначение (OID): {0}; ", settings.EdsFilterOID);
                col = fitCol;
            }

            if (col.Count > 0 && !string.IsNullOrEmpty(settings.EdsIssuer))
            {
                // не пустой. Фильтруем по поставщиков
                X509Certificate2Collection fitCol = new X509Certificate2Collection();
                // Issuers are separated by ';', unlike the OIDs; Find matches by issuer name, and
                // any listed issuer admits the certificate.
                foreach (var findValue in settings.EdsIssuer.Split(';').Select(findValue => findValue.Trim(new[] { ' ', '\r', '\n' })).Where(val => !string.IsNullOrEmpty(val)))
                {
                    var enms = col.Find(X509FindType.FindByIssuerName, findValue, false).GetEnumerator();
                    while (enms.MoveNext())
                    {
                        X509Certificate2 cert = enms.Current;
                        if (!fitCol.Contains(cert))
                        {
                            fitCol.Add(cert);
                        }
                    }
                }
                col = fitCol;
                filterMsg += string.Format("Поставщик: {0}; ", settings.EdsIssuer);
            }

            // Keeps certificates whose NotBefore plus SecretKeyValidity days has not passed yet.
            // For example, with 365 days, a certificate issued 400 days ago is dropped and one
            // issued 100 days ago stays. NotAfter is not checked here.
            if (col.Count > 0 && settings.SecretKeyValidity > 0)
            {
                // не пустой. Фильтруем по дни
                X509Certificate2Collection fitCol = new X509Certificate2Collection();
                DateTime dtNow = DateTime.Now;
                var enms = col.GetEnumerator();
                while (enms.MoveNext())
                {
                    X509Certificate2 cert = enms.Current;
                    if (dtNow <= cert.NotBefore.AddDays(Convert.ToDouble(settings.SecretKeyValidity)))
                    {
                        fitCol.Add(cert);
                    }
                }
                col = fitCol;
                filterMsg += string.Format("Срок действия (дни): {0}; ", settings.SecretKeyValidity);
            }
            return col;
        }

        private static string ChainEDS(IBackgroundHandler bgHandler, DataSource dataSource, List<string> serts, DataTable dtReplace)
        {
            StringBuilder strReturn = new StringBuilder();
            // Loads the signing options computed for the current data source; each missing option
            // falls back to the default given next to it.
            DataTable opts = LoadDataModel2.GetCalculatedOptionsValues(bgHandler, new List<string>() { "REPORT_EDS_SCHEMA", "EDS_TYPE", "EDS_FILTER_OID", "EDS_SECRET_KEY_VALIDITY", "EDS_TSP_SERVER", "EDS_ISSUER" }, new LoadDataContext2(dataSource, false));
            EdsSignSettings settings = new EdsSignSettings();
            settings.EdsType = Convert.ToInt32(SvodOptionsModel.GetNumericValue(opts, "EDS_TYPE", 0));
            settings.EdsFilterOID = SvodOptionsModel.GetStringValue(opts, "EDS_FILTER_OID", string.Empty);
            // Without a configured value, the private-key validity window defaults to 365 days, so
            // FilterCert's date filter is active by default.
            settings.SecretKeyValidity = Convert.ToInt32(SvodOptionsModel.GetNumericValue(opts, "EDS_SECRET_KEY_VALIDITY", 365));
            settings.EdsTspServer = SvodOptionsModel.GetStringValue(opts, "EDS_TSP_SERVER", string.Empty);
            settings.EdsIssuer = SvodOptionsModel.GetStringValue(opts, "EDS_ISSUER", string.Empty);
            // The numeric option is narrowed to a byte before the enum cast; the default 0 maps to
            // whichever ReportEdsSchema member has value 0.
            ReportEdsSchema reportEdsSchema = (ReportEdsSchema)Convert.ToByte(SvodOptionsModel.GetNumericValue(opts, "REPORT_EDS_SCHEMA", 0));
            // Searches the current user's personal certificate store; it is closed in the finally
            // block whatever happens below.
            X509Store LocalMy = new X509Store("MY", StoreLocation.CurrentUser);
            try
            {
                // OpenExistingOnly makes the open fail instead of creating the store when it does
                // not exist.
                LocalMy.Open(OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly);
                X509Certificate2Collection certs = null;
                // With no serials assigned on the server, the user picks one certificate from the
                // filtered store in the standard Windows selection dialog.
                if (serts == null || serts.Count == 0)
                {
                    var clCert = LocalMy.Certificates;
                    string filterMsg;
                    clCert = FilterCert(clCert, settings,out filterMsg);
                    if(clCert.Count > 0)
                    {
                        // SelectFromCollection returns the chosen certificate or an empty
                        // collection when the dialog is cancelled, so certs may be empty but not
                        // null here.
                        certs = X509Certificate2UI.SelectFromCollection(clCert,
                        "Выбор сертификата пользователя",
                        string.Format("Выберите сертификат из следующего списка {0}:",filterMsg), 
                        X509SelectionFlag.SingleSelection);
                    }
                    else
                    {
                        // The filter text is prefixed only when some filter ran, so the message
                        // explains why nothing was found.
                        filterMsg = !filterMsg.IsDBNullOrEmpty() ? string.Format("Фильтр : {0}", filterMsg) : filterMsg;
                        strReturn.AppendFormat("<br/><br/> <b> <font color=\"#ff0000\"> Не найдены сертификаты. {0} </font></b>", filterMsg);
                    }
                }
                else
                {
                    foreach (var sert in serts)
                    {
                        // A serial may be stored as name#serial; everything after the first '#' is
                        // the serial, and a value without '#' is used whole.
                        var i = sert.IndexOf('#');
                        string serialNumber = i >= 0 ? StringHelper.SubString(sert, i + 1) : sert;
                        var clCert = LocalMy.Certificates;
                        // Each assigned serial is looked up separately and then passes through the
                        // same filters as the manual choice.
                        clCert = clCert.Find(X509FindType.FindBySerialNumber,
                            serialNumber,
                            false);
                        string filterMsg;
                        clCert = FilterCert(clCert, settings,out filterMsg);
                        if (clCert.Count > 0)
                        {
                            // The first non-empty result becomes the accumulating collection, and
                            // later matches are appended to it.
                            if(certs == null)
                            {
                                certs = clCert;
                            }
                            else
                            {
                                certs.AddRange(clCert);
                            }
                        }
                        else
                        {
                            filterMsg = !filterMsg.IsDBNullOrEmpty() ? string.Format("Фильтр : {0}", filterMsg) : filterMsg;
                            // Each assigned serial that is missing or filtered out gets its own
                            // red message with the serial and the active filters.
                            strReturn.AppendFormat("<br/><br/> <b> <font color=\"#ff0000\"> Сертификат, закрепленный за пользователем в справочнике уровней ЭП с № {0}, не найден на АРМ пользователя, на котором  осуществляется подписание. {1} </font></b>", serialNumber, filterMsg);
                        }
                    }
                }
                FileLoader fileLoader = null;
                // A file loader is only needed for file-based schemes, where CheckSert uploads the
                // test files.
                if (reportEdsSchema != ReportEdsSchema.CmsXml)
                {
                    try
                    {
                        ImagesSettings settings_ = ImagesLoaderInitializer.Initialize(bgHandler, dataSource);
                        string folderString = "svod\\eds_test";
                        // Test files go under a fixed user prefix with invalid path characters
                        // replaced.
                        settings_.UserPrefix = PathHelper.ReplaceInvalidPathChars(folderString);
                        fileLoader = FileLoader.Get(dataSource);
                        fileLoader.Initialize(settings_);
                    }
                    catch (Exception ex)
                    {
                        // A failed initialisation is reported, and the loop below still runs with
                        // whatever fileLoader holds at that point.
                        strReturn.AppendFormat("<br/> <b> <font color=\"#ff0000\"> Ошибка при обращении к сервису первичных документов: {0} </font></b>", ex.Message);
                    }
                }
                if (certs != null)
                {
                    var enms = certs.GetEnumerator();
                    while (enms.MoveNext())
                    {
                        X509Certificate2 cert = enms.Current;
                        strReturn.AppendFormat("<br/><br/>Сертификат: <b> {0} (дата окончания {1})</b>", GetSertName(cert.Subject), cert.NotAfter);
                        strReturn.AppendFormat("<br/>Серийный номер: <b> №{0}</b>", cert.SerialNumber);
                        // Builds the chain with online revocation checking, so the status text and
                        // certification path reflect current revocation data; network access may
                        // be needed.
                        X509Chain chain = new X509Chain();
                        chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                        chain.Build(cert);
                        // The verdict comes from cert.Verify(); the chain status texts are joined
                        // only to explain a negative verdict.
                        string resChainStatus = cert.Verify() ? "Этот сертификат действителен" : string.Format("Сертификат не действителен. {0}",
                            string.Join(" ", chain.ChainStatus.Select(s => s.StatusInformation).ToList()));
                        strReturn.AppendFormat("<br/>Состояние сертификата: <b>{0}</b>", resChainStatus);
                        strReturn.AppendFormat("<br/>Алгоритм подписи: <b> {0}</b>", cert.SignatureAlgorithm.FriendlyName);
                        strReturn.AppendFormat("<br/>Хэш алгоритм подписи: <b> {0}</b>", cert.PublicKey.Oid.FriendlyName);
                        // Certification path as readable names from leaf to root, joined with " -
                        // ".
                        strReturn.AppendFormat("<br/>Путь сертификации: <b> {0}</b>", string.Join(" - ", chain.ChainElements.Cast<X509ChainElement>().Select(el => GetSertName(el.Certificate.Subject)).ToList()));
                        // A trial signature per certificate, with no external signature and the
                        // default file name, so the local signing branch of CheckSert is the one
                        // used.
                        string resSert = CheckSert(bgHandler, dataSource, fileLoader, cert.SerialNumber, reportEdsSchema, settings,null,null, dtReplace);
                        // Results without their own font markup are wrapped in red, so a plain
                        // server verdict is also shown in red.
                        resSert = resSert.IndexOf("<font") >= 0 ? resSert : string.Format("<font color=\"#ff0000\">{0}</font>", resSert);
                        strReturn.AppendFormat("<br/>Проверка: <b>{0}</b>", resSert);
                    }
                }
            }
            finally
            {
                LocalMy.Close();
            }
            return strReturn.ToString();
        }

        /// <summary>
        /// Получение информации об ЭП текущего пользователя
        /// </summary>
        /// <returns></returns>
        private static StringBuilder GetUserEdsInfo(IBackgroundHandler bgHandler, DataSource dataSource)
        {
            StringBuilder strReturn = new StringBuilder();
            // Expects table 0 with the user's HTML header in its first cell, table 1 with one
            // serial per row, and optionally table 2 with error replacements.
            DataSet ds = LoadDataModel2.GetUserInfoAndCert(bgHandler, SvodApplication.CurrentUser.UserLink, new LoadDataContext2(dataSource, false));
            // Returns null when the data is incomplete; EdsCheckSert then shows no protocol.
            if (ds == null || ds.Tables.Count < 2 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            // Stores the configured signing module type in shared application state as a side
            // effect of this diagnostic.
            SvodApplication.CryptoServiceType = Convert.ToInt32(LoadDataModel2.GetNumericOption(bgHandler, "EDS_MODULE_TYPE", null, new LoadDataContext2(dataSource, false)));
            strReturn.AppendFormat("Версия клиента: <b> {0}<br/></b>", ApplicationContext.Current.ApplicationVersion);
            // Shows the description of the crypto service selected in the platform configuration.
            strReturn.AppendFormat("Модуль ЭЦП: <b> {0}<br/></b>", Allabex.Core.Utils.EnumUtils.GetEnumDescription(CustomSettings<Core.Configuration.SystemSettings, PlatformConfigSection>.Config.CryptoService));
            strReturn.Append(ds.Tables[0].Rows[0][0].ToString());
            List<string> certs = ds.Tables[1].Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
            DataTable dtReplace = null;
            if (ds.Tables.Count > 2)
            {
                dtReplace = ds.Tables[2];
            }
            int err = 0;
            // A non-zero ERROR value in table 0 skips the certificate check; the server's header
            // text already carries the message.
            if (ds.Tables[0].Columns.Contains("ERROR"))
            {
                //Аварийный сброс. Выводим ошибку пользователю.
                err = Convert.ToInt32(ds.Tables[0].Rows[0]["ERROR"]);
            }
            if (err == 0)
            {
                strReturn.Append(EdsTasks.ChainEDS(bgHandler, dataSource, certs, dtReplace));
            }

            #region Версии крипто про
            //Инициализация контекста крипто про
            IntPtr hProvider;
            hProvider = IntPtr.Zero;
            // Buffer sizes passed in are 4 and 20 bytes; the calls may shrink the lengths, but
            // only the first two bytes of each buffer are printed.
            uint arrLenSignValue = 4;
            uint arrLenCryptoVerValue = 20;
            byte[] arrSignValue = new byte[arrLenSignValue];
            byte[] arrCryptoVerValue = new byte[arrLenCryptoVerValue];
            // The provider type is given as hexadecimal text; with the verify-context flag,
            // success only shows that a provider of that type is installed.
            if (EdsTasks.CryptAcquireContext(ref hProvider, null, null, Convert.ToInt32("4b", 16), CRYPT_VERIFYCONTEXT))
            {
                //Версия провайдера
                EdsTasks.CryptGetProvParam(hProvider, 5, arrSignValue, ref arrLenSignValue, 0);
                //Версия крипто про
                EdsTasks.CryptGetProvParam(hProvider, 0x8a, arrCryptoVerValue, ref arrLenCryptoVerValue, 0);
                // Major and minor come from bytes 1 and 0 of the first buffer, and the build from
                // the first two bytes as a little-endian number. For example, bytes {0,5} and
                // {16,48} print 5.0.12304, since 48*256+16 = 12304.
                strReturn.AppendFormat("<br/><br/> Версия КриптоПро CSP: <b> {0}.{1}.{2} </b>", arrSignValue[1], arrSignValue[0], arrCryptoVerValue[1] * 256 + arrCryptoVerValue[0]);
                strReturn.Append(EdsTasks.LicenseCrypto());
            }
            else
            {
                strReturn.Append("<br/><br/><b>Крипто про не установлен</b>");
            }

            //Получение всех провайдеров
            uint index = 0; //Номер элемента
            uint sn = 1;    //Тип провайдера
            uint lenOut = 0;//Длина имени провайдера
            strReturn.Append("<br/>Поддерживаемые алгоритмы: ");
            index = 0;
            sn = 1;
            lenOut = 0;
            // Each element is read in two calls: the first, with a null buffer, only returns the
            // name length in lenOut, and the second fills a buffer of that size. The loop ends
            // when the first call reports no element at index.
            while (CryptEnumProviderTypes(index, IntPtr.Zero, 0, ref sn, null, ref lenOut))
            {
                //Создаем буфер для имени провайдера
                StringBuilder temp = new StringBuilder(Convert.ToInt32(lenOut));

                //Получение имени
                if (CryptEnumProviderTypes(index++, IntPtr.Zero, 0, ref sn, temp, ref lenOut))
                {
                    strReturn.AppendFormat("<br/><b>{0}</b>", temp.ToString());
                }

            }
            #endregion
            return strReturn;
        }

        /// <summary>
        /// Проверка сертификатов пользователя
        /// </summary>
        [Allabex.Core.Tasks.Task("Svod.EdsCheckSert")]
        public static void EdsCheckSert(ISimplePresenter presenter, DataSource dataSource)
        {
            StringBuilder protocol = null;
            // Collects the protocol in a modal background command so the UI stays blocked until
            // the certificate checks finish.
            presenter.BeginBackgroundCommand("Получение информации о сертификатах...", BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        // The protocol is passed from the background delegate to the completion
                        // handler through this captured variable.
                        protocol = GetUserEdsInfo(bgHandler, dataSource);
                        return true;
                    }, Guid.NewGuid()).BGHandlerType(BGHandlerTypes.Modal)
                .OnCompleted((s2, e2) =>
                    {
                        // Shown only after a normal finish with data; a null protocol means the
                        // user info could not be loaded.
                        if (e2 == CompleteState.Normal && protocol != null)
                        {
                            ((IBaseSvodView)(presenter.View)).ShowHtmlProtocol(string.Format("<html><body>{0}</body></html>", protocol.ToString()), "Протокол проверки сертификатов");
                        }
                    })
                .OnFailed((s3, e3) =>
                    {
                        // Unhandled failures of the background command are logged and shown
                        // through the shared error routine.
                        Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при проверке сертификатов", e3);
                    }),
                    null);
        }

        /// <summary>
        /// Builds a startup warning for assigned certificates that expire within the given number
        /// of days; returns an empty string when none do.
        /// </summary>
        private static string ChainEDSAtStart(List<string> serts, int days)
        {
            StringBuilder strReturn = new StringBuilder();
            X509Store LocalMy = new X509Store("MY", StoreLocation.CurrentUser);
            try
            {
                LocalMy.Open(OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly);
                foreach (var sert in serts)
                {
                    var i = sert.IndexOf('#');
                    string serialNumber = i >= 0 ? StringHelper.SubString(sert, i + 1) : sert;
                    var clCert = LocalMy.Certificates.Find(X509FindType.FindBySerialNumber, serialNumber, false);
                    // A serial must match exactly one certificate in the store; none or several
                    // are skipped silently.
                    if (clCert.Count == 1)
                    {
                        X509Certificate2 cert = clCert[0];                        
                        // Warns when the expiry is earlier than now plus days, which includes
                        // certificates that have already expired. For example, with days = 30 and
                        // 10.6 days left, the message says 10, because TimeSpan.Days truncates; an
                        // expired certificate shows a negative count.
                        if (DateTime.Now.AddDays(days) > cert.NotAfter)
                        {
                            // Arguments are placed out of order: {3} the CN name, {0} the serial,
                            // {1} the days left and {2} the expiry date as dd.MM.yyyy.
                            strReturn.AppendFormat("До окончания срока действия Вашего сертификата электронной подписи CN={3} №{0}  осталось {1} дней. С {2} использование указанного сертификата в ПК «Свод-Смарт» будет невозможно.<br/><br/>", serialNumber, cert.NotAfter.Subtract(DateTime.Now).Days, cert.NotAfter.ToString("dd.MM.yyyy"), GetSertName(cert.Subject));                            
                        }                        
                    }
                }
            }
            finally
            {
                LocalMy.Close();
            }
            if (strReturn.Length > 0)
            {
                // The advice to request a new certificate is added once after all warnings, and
                // only if there is at least one.
                strReturn.Append("Для продления возможности использования электронной подписи, обратитесь к ответственному лицу, курирующему изготовление сертификатов в Вашей организации для выпуска нового сертификата.");
            }
            return strReturn.ToString();
        }

        /// <summary>
        /// Проверка сертификатов при старте системы
        /// </summary>
        [Allabex.Core.Tasks.Trigger(typeof(Allabex.Core.Tasks.Triggers.StartTrigger))]
        [Allabex.Core.Tasks.TaskAttribute("CheckEDSLicensesAtStart", "Проверка сертификатов", "Проверка сертификатов", true)]
        public static void CheckReportsAtStart(IEnumerable<DataSource> dataSources)
        {
            // Offline mode has no server to read settings and serials from, so the check is
            // skipped.
            if (ApplicationState.IsOffline)
            {
                return;
            }
            // Uses the data source flagged as main; First throws InvalidOperationException when
            // none is marked.
            DataSource dataSource = dataSources.First(ds => ds.IsMain);
            string protocol = "";
            IBackgroundHandler bgh =
                BghBuilder.FromBackgroundCommand((IBackgroundHandler handler, out object result, object[] parameters) =>
                {
                    result = null;                        
                    // EDS_NOTIFY_DAYS is the warning horizon in days; its default 0 turns the
                    // startup check off.
                    int eds_notify_days = Convert.ToInt32(SvodOptionsModel.GetNumericValue(LoadDataModel2.GetCalculatedOptionsValues(handler, new List<string>() { "EDS_NOTIFY_DAYS" }, new LoadDataContext2(dataSource, false)), "EDS_NOTIFY_DAYS", 0));
                    if (eds_notify_days == 0)
                    {
                        return true;
                    }
                    // Only table 0 is used, one serial per row; an empty result ends the operation
                    // without a message.
                    DataSet ds = LoadDataModel2.GetInfoCert(handler, SvodApplication.CurrentUser.UserLink, new LoadDataContext2(dataSource, false));
                    if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count == 0)
                    {
                        return true;
                    }                    
                    List<string> certs = ds.Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();                    
                    // The result is kept in the captured protocol string so the completion handler
                    // can show it.
                    protocol = ChainEDSAtStart(certs, eds_notify_days);                    
                    return true;
                }, Guid.NewGuid())
                .BGHandlerType(BGHandlerTypes.OperationsQueue)
                .OnCompleted((sender, ea) =>
                {                    
                    // The modal protocol window opens only when at least one certificate is close
                    // to expiry.
                    if (!protocol.IsDBNullOrEmpty())
                    {
                        Tasks.ShowHtmlProtocolModal(dataSource, "PLAIN_HTML_PROTOCOL", string.Format("<html><body>{0}</body></html>", protocol), "Проверка сертификатов");
                    }
                })
                .OnFailed((sender, e) => Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e))
                .Build(new Core.Views.Abstract.ViewContext.ViewContext() { BGHandlerType = BGHandlerTypes.OperationsQueue },new BackgroundHandlerKey(Guid.NewGuid().ToString()));
            // The operation is queued only if the handler reports it is ready; otherwise the
            // startup check is silently skipped.
            if (bgh.IsReady)
            {
                bgh.ExecuteOperation("Проверка сертификатов...");
            }
        }

        #endregion

        #endregion

        #region Мониторинг работы изображений

        /// <summary>
        /// Мониторинг работы сервиса первичных документов
        /// </summary>
        /// <returns></returns>
        [Allabex.Core.Tasks.TaskSchedulerAttribute("ImageListMonitor", "Мониторинг работы сервиса документов", "Мониторинг работы сервиса документов",
        new Type[] { typeof(Core.DomainControllers.Tasks.Triggers.ScheduledTrigger) },
        typeof(Core.DomainControllers.Tasks.ServerJobSettingsPresentable), true)]
        public static TaskState ImageListMonitor(ICustomTaskSettings settings)
        {
            // The same TaskState instance is returned and also updated by the background callbacks
            // below.
            TaskState taskState = new TaskState();
            // Standard mode, or settings that are not ServerJobSettings, fail at once; the pattern
            // match also provides loadSettings, which the delegate uses.
            if (ApplicationContext.Current.IsStandardMode || (!(settings is ServerJobSettings loadSettings)))
            {
                taskState.ResultType = TaskResultType.Failed;
                taskState.ResultText = "Не определены параметры запуска задачи";
                return taskState;
            }
            IBackgroundHandler bgh =
                BghBuilder.FromBackgroundCommand((IBackgroundHandler handler, out object result, object[] parameters) =>
                {
                    result = null;
                    // Builds a non-main data source from the job's stored connection and fills in
                    // the decrypted password before any server call.
                    DataSource dataSource = new DataSource
                    {
                        Id = SvodConstants.GetFakeLink(),
                        Name = "dataSource",
                        IsMain = false,
                        Connection = loadSettings.ConnectionSettings
                    };
                    dataSource.Connection.Password = loadSettings.DecryptedPassword;
                    DataTable dtConst = LoadDataModel2.GetCalculatedOptionsValues(handler,
                        new List<string>() { "IMAGE_LIST_TEST_EMAIL", "IMAGE_LIST_TEST_FILESIZE", "IMAGE_LIST_TEST_TIMELIMIT" }, new LoadDataContext2(dataSource, false));
                    string email = SvodOptionsModel.GetStringValue(dtConst, "IMAGE_LIST_TEST_EMAIL", string.Empty);
                    if (string.IsNullOrEmpty(email))
                    {
                        taskState.ResultType = TaskResultType.Failed;
                        taskState.ResultText = "Не указано значение настройки 'Список email для отправки сообщений'";
                    }
                    // Defaults: a 100-second combined time limit and a test file of 102400 bytes.
                    double timeLimit = (double)SvodOptionsModel.GetNumericValue(dtConst, "IMAGE_LIST_TEST_TIMELIMIT", 100);
                    decimal fileSize = SvodOptionsModel.GetNumericValue(dtConst, "IMAGE_LIST_TEST_FILESIZE", 102400);

                    ImagesSettings dataImagesSettings = ImagesLoaderInitializer.Initialize(handler, dataSource);
                    string folderString = "test";                    
                    dataImagesSettings.UserPrefix = PathHelper.ReplaceInvalidPathChars(folderString);

                    FileLoader fLdr = FileLoader.Get(dataSource);
                    fLdr.Initialize(dataImagesSettings);
                    fLdr.BackgroundHandler = handler;
                    //Формируем временный файл для отправки на сервис первичных документов
                    var strTempInFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".test_upload");
                    using (FileStream fs = File.Create(strTempInFile))
                    {
                        // SetLength only sizes the file, so the test data is fileSize bytes of
                        // zeros.
                        fs.SetLength((long)fileSize);
                    }
                    //Передача файла на сервис первичных документов
                    var sw = Stopwatch.StartNew();
                    // Upload is timed on its own; an empty returned name counts as a failed
                    // upload.
                    string fNameAtSrv = fLdr.Upload(strTempInFile);
                    sw.Stop();
                    var upload_time = sw.Elapsed.TotalSeconds;
                    if (string.IsNullOrEmpty(fNameAtSrv))
                    {
                        taskState.ResultText = "Ошибка при загрузке файла на сервис первичных документов";
                        taskState.ResultType = TaskResultType.Failed;
                        PathHelper.DeleteFile(strTempInFile);
                        // Returning false ends the background command after the temp file is
                        // removed; the failed state has already been written to taskState.
                        return false;
                    }
                    //Скачиваем файл с сервиса первичных документов                    
                    sw = Stopwatch.StartNew();
                    // The download is timed separately, and the file must exist locally afterwards
                    // for the round trip to count as successful.
                    string dnFileName = fLdr.Download(fNameAtSrv,null);
                    sw.Stop();
                    var download_time = sw.Elapsed.TotalSeconds;
                    if (string.IsNullOrEmpty(dnFileName) || !File.Exists(dnFileName))
                    {
                        taskState.ResultText = "Ошибка при загрузке файла c сервиса первичных документов";
                        taskState.ResultType = TaskResultType.Failed;
                        PathHelper.DeleteFile(strTempInFile);
                        PathHelper.DeleteFile(fNameAtSrv);                        
                        return false;
                    }
                    sw.Stop();                    
                    // Both local copies are deleted; the uploaded file stays on the service and
                    // its name is reported.
                    PathHelper.DeleteFile(strTempInFile);
                    PathHelper.DeleteFile(dnFileName);
                    //Получаем маршрут до сервиса документов
                    var uriImagesSettings = new Uri(dataImagesSettings.StorageAddress);
                    // Traces the route to the storage host taken from the images settings;
                    // serverAdr receives the resolved address, and the trace text goes into the
                    // mail and the saved row.
                    string tracert =Allabex.Svod.Utils.Utils.NetUtils.Tracert(uriImagesSettings.DnsSafeHost, out string serverAdr, 1, 30, 5000, true, false, 3,null,null);
                    // Prefers the application's logged-on user name and otherwise falls back to
                    // the connection's user name.
                    string logonUser = ApplicationContext.Current != null && ApplicationContext.Current.UserName != null ? ApplicationContext.Current.UserName : dataSource.Connection.UserName;
                    // Identifies the machine running the job as domain.machine@user.
                    string admin = Environment.UserDomainName + "." + Environment.MachineName + "@" + Environment.UserName;
                    //Отправка сообщения
                    if (upload_time + download_time > timeLimit)
                    {
                        // Mails only when the round trip is too slow. For example, 60 s upload
                        // plus 50 s download is 110 s, which exceeds the default 100 s, so a mail
                        // is sent; 40 s plus 50 s sends nothing.
                        string msg = string.Format("Внимание, обнаружена медленная работа сервиса документов." +
                            "\r\nИмя компьютера - {0}           " +
                            "\r\nИмя пользователя - {1}      " +
                            "\r\n\r\nВремя сохранения на сервис - {2} c. " +
                            "\r\nВремя загрузки с сервиса - {3} c. " +
                            "\r\n\r\n", admin, logonUser, upload_time, download_time) +
                                    (serverAdr.IsNullOrEmpty() ? string.Empty : "IP-адрес - " + serverAdr + "  \r\n" + tracert) +
                            String.Format("\r\n\r\nТестовый файл  - {0}\r\nРазмер - {1:F0} байт", fNameAtSrv, fileSize);
                        // Sends the message through the dbo.RO_MAIL_SEND stored procedure to the
                        // configured email list.
                        LoadDataModel2.GetDataSet(handler, new LoadDataIdentifier2()
                        {
                            EntityID = "MAIL_SEND",
                            StoredProcedure = "dbo.RO_MAIL_SEND",
                            StoredProcedureStringParams =
                                new Allabex.Utilities.Serialization.SerializableDictionary<string, string>()
                                {
                                    {"cEmail", email},
                                    {"cSubject", "Результат задачи мониторинга работы сервиса документов"},
                                    {"cBody", msg}
                                }
                        }, new LoadDataContext2(dataSource, false));
                    }
                    // Reaching this point marks the run as successful, whether or not a mail was
                    // sent.
                    taskState.ResultType = TaskResultType.Successful;
                    //сохранение результатов работы задачи
                    try
                    {
                        // One row per run with the timings, file size and name, address and trace,
                        // saved by dbo.RV_SAVE_IMAGE_SERVICE_TEST.
                        DataTable data = new DataTable("tabImageServiceTest");
                        data.Columns.Add("ADMIN", typeof(string));
                        data.Columns.Add("UPLOAD_TIME", typeof(decimal));
                        data.Columns.Add("DOWNLOAD_TIME", typeof(decimal));
                        data.Columns.Add("SIZE", typeof(int));
                        data.Columns.Add("FILENAME", typeof(string));
                        data.Columns.Add("IP", typeof(string));
                        data.Columns.Add("TRACE", typeof(string));
                        DataSet test = new DataSet();
                        test.Tables.Add(data);
                        DataRow row = Allabex.Svod.Utils.Utils.DataSetUtils.AddNewRow(data);
                        row["ADMIN"] = admin;
                        row["UPLOAD_TIME"] = Allabex.Core.Utils.Utils.ConvertToDecimal(upload_time);
                        row["DOWNLOAD_TIME"] = Allabex.Core.Utils.Utils.ConvertToDecimal(download_time);
                        row["SIZE"] = fileSize;
                        row["FILENAME"] = fNameAtSrv;
                        row["IP"] = serverAdr;
                        row["TRACE"] = tracert;
                        SaveDataModel2.SaveData(handler, new SaveDataIdentifier2()
                        {
                            EntityID = "SAVE_IMAGE_SERVICE_TEST",
                            StoredProcedure = "dbo.RV_SAVE_IMAGE_SERVICE_TEST",
                            SaveData = test
                        }, dataSource);
                    }
                    catch (Exception exc)
                    {
                        // A failed save is only logged, so the run keeps its successful state.
                        Loggers.Main.Error("Ошибка сохранения результатов работы задачи мониторинга сервиса первичных документов", exc);
                    }
                    return true;
                }).BGHandlerType(BGHandlerTypes.OperationsQueue).OnCompleted((s2, e2) =>
                {
                    // A failed completion marks the task as failed and stopped.
                    if (e2 == CompleteState.Failed)
                    {
                        taskState.ResultType = TaskResultType.FailedAndStopped;
                    }
                })
                .OnFailed((s3, e3) =>
                {
                    // An exception in the operation marks the run as failed with the exception
                    // text as the result.
                    taskState.ResultType = TaskResultType.Failed;
                    taskState.ResultText = e3.Message;
                })
                .Build(new Core.Views.Abstract.ViewContext.ViewContext() { BGHandlerType = BGHandlerTypes.OperationsQueue }, null);
            if (bgh.IsReady)
            {
                // The operation is started only when the handler is ready; otherwise taskState is
                // returned without any result set.
                bgh.ExecuteOperation("Мониторинг работы сервиса документо...");
            }
            return taskState;
        }
        #endregion
    }
}
