/*
 * Validates signatures and signer certificates. The two public Check overloads turn string or
 * byte-array inputs into streams and hand them to the abstract stream-based Check, logging the
 * inputs and rethrowing any failure. The protected static helpers fill a CheckStatus from a
 * certificate. CheckCertificate first looks in CertCache; on a miss it runs the chain check and
 * the store lookup that checkParams enables, then caches the status. The chain and store checks
 * report problems by throwing CryptographicException, which CheckCertificate turns into status
 * codes and messages through GetErrCode and GetMessage.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Allabex.WinCrypto.Misc;

namespace Allabex.WinCrypto
{
    /// <summary>
    /// Общий функционал провайдеров проверки.
    /// </summary>
    public abstract class WinCryptoChecker : DisposableObject
    {
        #region Abstract interface

        /// <summary>
        /// Проверить данные.
        /// </summary>
        /// <param name="data">Слепок данных для проверки подписи. Формат зависит от реализации.</param>
        /// <param name="signature">Поток подписи.</param>
        /// <param name="checkParams">Дополнительные параметры проверки.</param>
        /// <param name="sigIsBase64">True - если поток подписи представлен в формате строки в кодировке UTF-8, и нужно его декодировать из base64.</param>
        /// <returns>Результат проверки.</returns>
        public abstract CheckStatus Check(System.IO.Stream data, System.IO.Stream signature, CheckParams checkParams, bool sigIsBase64 = false);


        #endregion

        #region Public methods

        /// <summary>
        /// Проверить все подписи, найденные в подписываемых данных.
        /// </summary>
        /// <param name="data">Подписываемые данные.</param>
        /// <param name="encoding">Кодировка строковых данных.</param>
        /// <param name="sigInBase64">Подпись в формате base64.</param>
        /// <param name="checkParams">Дополнительные параметры проверки.</param>
        /// <returns>Результат проверки.</returns>
        public CheckStatus Check(string data, System.Text.Encoding encoding, string sigInBase64, CheckParams checkParams)
        {
            #region Checks

            // All four arguments are required. The null checks come before logging because both
            // the log call and the catch block read encoding.CodePage.
            if (data == null)
                throw new ArgumentNullException("data");
            if (encoding == null)
                throw new ArgumentNullException("encoding");
            if (sigInBase64 == null)
                throw new ArgumentNullException("sigInBase64");
            if (checkParams == null)
                throw new ArgumentNullException("checkParams");

            #endregion

            // The whole data string and signature text go into the info log entry, so large inputs
            // make large entries.
            WinCryptoNLogWrapper.InfoFormat(
                "Check string: " +
                "codePageEncoding=[{0}], " +
                "data=[{1}], " +
                "sigInBase64=[{2}], " +
                "checkParams=[{3}]",
                encoding.CodePage, data, sigInBase64, checkParams);

            try
            {
                // The data is encoded with the caller's encoding, but the base64 signature text is
                // always encoded as UTF-8. That is the form the abstract Check expects when
                // sigIsBase64 is true.
                using (var stream = WinCryptoSigner.GenerateStreamFromString(data, encoding))
                using (var signature = WinCryptoSigner.GenerateStreamFromString(sigInBase64, System.Text.Encoding.UTF8))
                {
                    // Passing true makes the implementation decode the signature stream from
                    // base64 before verifying it.
                    var checkStatus = Check(stream, signature, checkParams, true);

                    WinCryptoNLogWrapper.InfoFormat("Check string: checkStatus=[{0}]", checkStatus);

                    return checkStatus;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged together with the inputs, including failures from the
                // implementation.
                WinCryptoNLogWrapper.ErrorFormat(
                    "Check string ошибка при проверке: " +
                    "codePageEncoding=[{0}], " +
                    "data=[{1}], " +
                    "sigInBase64=[{2}], " +
                    "checkParams=[{3}], " +
                    "exception=[{4}]",
                    encoding.CodePage, data, sigInBase64, checkParams, ex.ToString());

                // A bare throw rethrows the exception with its original stack trace, so callers
                // still see the failure.
                throw;
            }

        }

        /// <summary>
        /// Проверить слепок данных + CMS-подпись.
        /// </summary>
        /// <param name="data">Слепок данных.</param>
        /// <param name="signature">Подпись стандарта CMS.</param>
        /// <param name="checkParams">Дополнительные параметры проверки.</param>
        /// <returns>Результат проверки.</returns>
        public CheckStatus Check(byte[] data, byte[] signature, CheckParams checkParams)
        {
            #region Checks
            
            // The null checks must come first because the log line reads data.Length and
            // signature.Length.
            if (data == null) 
                throw new ArgumentNullException("data");
            if (signature == null)
                throw new ArgumentNullException("signature");
            if (checkParams == null)
                throw new ArgumentNullException("checkParams");
            
            #endregion

            WinCryptoNLogWrapper.InfoFormat(
                "Check bytes: " +
                "dataLen=[{0}], " +
                "signatureLen=[{1}], " +
                "checkParams=[{2}]",
                data.Length, signature.Length, checkParams);

            try
            {
                using (var stream = new System.IO.MemoryStream(data))
                using (var sig = new System.IO.MemoryStream(signature))
                {
                    // sigIsBase64 is left at its default of false, so the signature bytes are
                    // treated as raw CMS rather than base64 text.
                    var checkStatus = Check(stream, sig, checkParams);
                    WinCryptoNLogWrapper.InfoFormat("Check string: checkStatus=[{0}]", checkStatus);

                    return checkStatus;
                }
            }
            catch (Exception ex)
            {
                WinCryptoNLogWrapper.ErrorFormat(
                    "Check byte[] ошибка при проверке: " +
                    "dataLength=[{0}], " +
                    "signatureLength=[{1}], " +
                    "checkParams=[{2}], " +
                    "exception=[{3}]",
                    data.Length, signature.Length, checkParams, ex.ToString());

                throw;
            }
        }

        #endregion

        #region Protected methods

        //Проверка цепочки сертификатов
        protected static void CheckCertificate(X509Certificate2 cert, CheckParams checkParams, CheckStatus checkStatus)
        {
            using (var pc = new PerformanceCounter(false, true, "CheckCertificate"))
            {

                // A missing certificate throws instead of producing a status. This exception is
                // raised outside the try blocks below, so it reaches the caller.
                if (cert == null)
                    throw new System.Security.Cryptography.CryptographicException(LocalizableResources.WinCryptoChecker_CheckCertificate_Проверка_сертификата_не_удалась__Отсутствует_сертификат_);

                // The descriptive fields are set before the cache lookup, so they always describe
                // the current certificate, even on a cache hit. Dates use the invariant culture in
                // the dd.MM.yyyy HH:mm:ss format.
                checkStatus.Fio = CertificateHelper.GetFio(cert);
                checkStatus.Subject = checkStatus.SubjectX500 = cert.Subject;
                checkStatus.Issuer = checkStatus.IssuerX500 = cert.Issuer;
                checkStatus.Serial = cert.SerialNumber;
                checkStatus.OrganizationName = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "O");
                checkStatus.NotBefore = cert.NotBefore.ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                checkStatus.NotAfter = cert.NotAfter.ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

                // The key joins the serial number and thumbprint with a colon and pairs the result
                // with the issuer. For example, serial "01" and thumbprint "AB" give "01:AB".
                // checkParams is not part of the key, so a cached result is reused whatever the
                // current check settings are.
                var key = new CacheKey(cert.SerialNumber + ":" + cert.Thumbprint, cert.Issuer);
                var founded = CertCache.Check(key);

                // On a hit, the chain and storage results are copied from the cached status.
                // NotBefore and NotAfter are also overwritten with the cached values, which may
                // hold private-key usage dates recorded by an earlier chain check.
                if (founded != null)
                {
                    pc.Lap("cert cache founded");

                    checkStatus.IsChainValid = founded.Status.IsChainValid;
                    checkStatus.IsCertInStorage = founded.Status.IsCertInStorage;
                    checkStatus.ErrorChainCode = founded.Status.ErrorChainCode;
                    checkStatus.ChainMessage = founded.Status.ChainMessage;
                    checkStatus.StorageMessage = founded.Status.StorageMessage;
                    checkStatus.NotAfter = founded.Status.NotAfter;
                    checkStatus.NotBefore = founded.Status.NotBefore;

                    return;
                }

                pc.Lap("cert cache not found");

                try
                {
                    // CheckCertificateChain is called from here only when CheckRevocation is set.
                    // As a result, ValidationTime, SecretKeyValidity and CertUsageOids are
                    // evaluated only in that case.
                    if (checkParams.CheckRevocation)
                    {
                        CheckCertificateChain(cert, checkParams, checkStatus);
                        pc.Lap("CheckRevocation");
                    }
                }
                catch (System.Security.Cryptography.CryptographicException ex)
                {
                    // Any CryptographicException from the chain check becomes status rather than
                    // an error. The code comes from HResult and is shown as eight hex digits, so
                    // an HResult of -1 becomes "FFFFFFFF". Other exception types propagate.
                    checkStatus.IsChainValid = false;
                    checkStatus.ErrorChainCode = GetErrCode(ex);
                    var errCode = checkStatus.ErrorChainCode.ToString("X8");
                    checkStatus.AddChainMessage(string.Format("{0}({1})", GetMessage(ex), errCode));
                    WinCryptoNLogWrapper.InfoFormat("Проверка сертификата (CheckRevocation): ({0})[{1}].", errCode, ex.ToString());
                }

                try
                {
                    // The storage check runs regardless of the chain check's outcome, because each
                    // check has its own try block.
                    if (checkParams.CheckInStorage)
                    {
                        CheckCertificateInStorage(cert, checkParams, checkStatus);
                        pc.Lap("CheckCertificateInStorage");
                    }
                }
                catch (System.Security.Cryptography.CryptographicException ex)
                {
                    // A storage lookup error is recorded the same way as a chain error, but in the
                    // storage fields.
                    checkStatus.IsCertInStorage = false;
                    checkStatus.ErrorStorageCode = GetErrCode(ex);
                    var errCode = checkStatus.ErrorStorageCode.ToString("X8");
                    checkStatus.AddStorageMessage(string.Format("{0}({1})", GetMessage(ex), errCode));
                    WinCryptoNLogWrapper.InfoFormat("Проверка сертификата (CheckInStorage): ({0})[{1}].", errCode, ex.ToString());
                }

                // Add is called whether the checks passed, failed or were disabled.
                CertCache.Add(key, new CacheValue {Status = checkStatus});
                pc.Lap("cert cached");
            }
        }

        // Проверка валидности сертификата
        protected static void CheckCertificateChain(X509Certificate2 cert, CheckParams checkParams, CheckStatus checkStatus)
        {
            if (cert == null)
                throw new ArgumentNullException("cert");


            using (var pc = new PerformanceCounter(false, true, "CheckCertificateChain"))
            {

                DateTime validationTime;
                // ValidationTime must match "yyyy-MM-dd HH:mm:ss" exactly. If it is null or in any
                // other format, the current local time is used and the private-key usage period
                // test below is skipped.
                if (!DateTime.TryParseExact(checkParams.ValidationTime, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out validationTime))
                {
                    validationTime = DateTime.Now;
                }
                else
                {
                    DateTime notBefore, notAfter;
                    // The key usage period is tested only when an explicit validation time was
                    // given and the certificate has such a period. If the time falls outside it,
                    // the period bounds replace the status dates before the exception is thrown.
                    if (CertificateHelper.TryGetPrivateKeyUsagePeriod(cert, out notBefore, out notAfter))
                    {
                        if (validationTime < notBefore || notAfter < validationTime)
                        {
                            checkStatus.NotBefore = notBefore.ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                            checkStatus.NotAfter = notAfter.ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                            throw new System.Security.Cryptography.CryptographicException(LocalizableResources.WinCryptoChecker_CheckCertificateChain_Срок_действия_закрытого_ключа_истёк_);
                        }
                    }
                }

                // When this method is called from CheckCertificate, the mode is always Online,
                // since that caller runs it only when CheckRevocation is set.
                var revocationMode = checkParams.CheckRevocation ? X509RevocationMode.Online : X509RevocationMode.NoCheck;
                var verificationFlags = X509VerificationFlags.NoFlag;

                WinCryptoNLogWrapper.InfoFormat("Проверка (CheckCertificateChain): {0},{1},{2}", revocationMode, verificationFlags, validationTime);

                // EndCertificateOnly limits the revocation check to the end certificate.
                // UrlRetrievalTimeout is taken as milliseconds, so a value of 15000 gives a
                // 15-second timeout.
                var chain = new X509Chain
                {
                    ChainPolicy =
                    {
                        RevocationMode = revocationMode,
                        RevocationFlag = X509RevocationFlag.EndCertificateOnly,
                        VerificationFlags = verificationFlags,
                        VerificationTime = validationTime,
                        UrlRetrievalTimeout = new TimeSpan(0, 0, 0, 0, checkParams.UrlRetrievalTimeout)
                    }
                };

                pc.Lap("new chain");
                // The boolean returned by Build is not used; chain problems are detected through
                // ChainStatus below.
                chain.Build(cert);
                pc.Lap("chain builded");

                // In revocation mode, Verify is called on every certificate in the built chain,
                // from the end certificate up to the last element.
                if (checkParams.CheckRevocation && chain.ChainElements != null && chain.ChainElements.Count > 0)
                {
                    var ece = chain.ChainElements.GetEnumerator();
                    while (ece.MoveNext())
                    {
                        X509ChainElement ce = ece.Current;
                        ce.Certificate.Verify();
                    }
                    pc.Lap("elements verifyed");
                }

                // All chain status texts are joined, one per line, into a single exception.
                // GetMessage later flattens these lines when the message is recorded.
                if (chain.ChainStatus.Length > 0)
                {
                    var sb = new System.Text.StringBuilder();
                    foreach (var cs in chain.ChainStatus)
                        sb.AppendLine(cs.StatusInformation);

                    if (sb.Length > 0)
                        throw new System.Security.Cryptography.CryptographicException(sb.ToString());
                    pc.Lap("chain status");
                }

                //Срок действия закрытого ключа истёк
                if (checkParams.SecretKeyValidity != null)
                {
                    // SecretKeyValidity is a number of days counted from NotBefore, capped by the
                    // certificate's NotAfter. For example, with NotAfter at day 730 and a value of
                    // 365, the limit is day 365, so a check on day 400 throws. The comparison uses
                    // the current time, not validationTime, and both bounds are strict.
                    var currentTime = DateTime.Now;
                    var notBefore = cert.NotBefore;
                    var notAfter = new DateTime(Math.Min(cert.NotAfter.Ticks,
                        notBefore.Ticks + new TimeSpan(checkParams.SecretKeyValidity.Value, 0, 0, 0).Ticks));

                    if (!(notBefore < currentTime) || !(currentTime < notAfter))
                        throw new System.Security.Cryptography.CryptographicException(LocalizableResources.WinCryptoChecker_CheckCertificateChain_Срок_действия_закрытого_ключа_истек_);
                    pc.Lap("cert time verify");
                }

                //Назначение ключа
                if (!string.IsNullOrEmpty(checkParams.CertUsageOids))
                {
                    // CertUsageOids is a semicolon-separated list, and its entries are not
                    // trimmed. A trailing semicolon leaves an empty entry, and Contains with an
                    // empty string is true, so such a list matches any usage line.
                    var oidsInString = checkParams.CertUsageOids.Split(new[] { ';' }).ToList();

                    var keyUsageExtension = cert.Extensions.Cast<X509Extension>().FirstOrDefault(extension => extension.Oid.Value == "2.5.29.37");

                    if (keyUsageExtension != null)
                    {
                        // The extension is formatted as multiline text, and each requested OID is
                        // searched for as a substring of every line. One match anywhere is enough,
                        // so a requested OID that is a prefix of a longer OID also matches.
                        var spl = keyUsageExtension.Format(true).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();

                        var flag = false;
                        foreach (var r in oidsInString.SelectMany(oid => spl, (oid, s) => new { oid, s }).Where(d=>d.s.Contains(d.oid)).Select(d=>d.oid))
                        {
                            flag = true;
                        }

                        if (!flag)
                            throw new System.Security.Cryptography.CryptographicException(LocalizableResources.WinCryptoChecker_CheckCertificateChain_Назначение_сертификата_не_соответствует_необходимому_);
                    }
                    pc.Lap("oid verify");
                }

                // The "not revoked" message is added only in revocation mode. IsChainValid becomes
                // true only when no step above has thrown.
                if (checkParams.CheckRevocation)
                {
                    checkStatus.AddChainMessage(LocalizableResources.WinCryptoChecker_CheckCertificateChain_Сертификат_не_отозван_);
                }
                checkStatus.IsChainValid = true;
            }
        }

        //Проверка нахождения сертификата в хранилище
        protected static void CheckCertificateInStorage(X509Certificate2 cert, CheckParams checkParams, CheckStatus checkStatus)
        {
            if (cert == null)
                throw new ArgumentNullException("cert");

            using (var pc = new PerformanceCounter(false, true, "CheckCertificateInStorage"))
            {

                // The search order is CurrentUser My, CurrentUser AddressBook, LocalMachine My,
                // then LocalMachine AddressBook. The search stops at the first store that contains
                // the certificate.
                var storeNames = new[]
                {
                    System.Security.Cryptography.X509Certificates.StoreName.My,
                    System.Security.Cryptography.X509Certificates.StoreName.AddressBook
                };

                foreach (var storeLocation in new[]
                {
                    System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser,
                    System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine
                })
                {
                    foreach (var storeName in storeNames)
                    {
                        try
                        {
                            // OpenExistingOnly makes a missing store throw. That error, like any
                            // other, is only logged and the search moves on, so a failure ends up
                            // looking like "not found".
                            var store = new System.Security.Cryptography.X509Certificates.X509Store(storeName, storeLocation);
                            store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.OpenExistingOnly);
                            if (store.Certificates.Contains(cert))
                            {
                                WinCryptoNLogWrapper.InfoFormat(LocalizableResources.WinCryptoChecker_CheckCertificateInStorage_Сертификат__2__найден_в_хранилище__0___1_, storeLocation.ToString(), storeName.ToString(), cert.SerialNumber);
                                checkStatus.IsCertInStorage = true;
                                checkStatus.StorageMessage = LocalizableResources.WinCryptoChecker_CheckCertificateInStorage_Сертификат_найден_;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            WinCryptoNLogWrapper.ErrorFormat(LocalizableResources.WinCryptoChecker_CheckCertificateInStorage_Ошибка_поиска_сертификата__2__в_хранилище__0___1_____3_,
                            storeLocation.ToString(), storeName.ToString(), cert.SerialNumber, ex);
                        }
                        pc.Lap(storeName.ToString());
                    }
                    pc.Lap(storeLocation.ToString());
                }

                // This point is reached only when none of the four stores contained the
                // certificate.
                WinCryptoNLogWrapper.InfoFormat(LocalizableResources.WinCryptoChecker_CheckCertificateInStorage_Сертификат__0__не_найден_в_хранилище, cert.SerialNumber);
                checkStatus.IsCertInStorage = false;
                checkStatus.StorageMessage = LocalizableResources.WinCryptoChecker_CheckCertificateInStorage_Сертификат_не_найден_в_хранилище_;
            }
        }

        /// <summary>
        /// HResult is read by reflection; if no public HResult property is found, 0 is returned.
        /// </summary>
        protected static uint GetErrCode(Exception ex)
        {
            var property = ex.GetType().GetProperty("HResult");
            if (property == null)
                return 0x00000000;
            // The int is reinterpreted as a uint, so negative HRESULTs keep their bit pattern, and
            // -1 becomes 0xFFFFFFFF.
            return (uint)((int)property.GetValue(ex, null));
        }

        protected static string GetMessage(Exception ex)
        {
            // Carriage returns become spaces and line feeds are removed, so "a\r\nb" becomes "a b"
            // and the message fits on one status line.
            return ex.Message.Replace("\r", " ").Replace("\n", "");
        }

        #endregion
    }
}
