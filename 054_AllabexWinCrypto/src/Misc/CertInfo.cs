/*
 * Flattens an X509Certificate2 into public string fields: identifiers, validity periods as UTC
 * text, subject and issuer name parts, algorithm OIDs and names, and the raw certificate in
 * base64. The main constructor fills the fields in a fixed order and hands the per-attribute name
 * lookups to fillSubIss. After each step it marks a labelled lap on the surrounding
 * PerformanceCounter. A second constructor builds an instance that carries only an error message.
 * A lookup that finds nothing leaves its field null or as CertificateHelper returns it, so
 * consumers must allow for empty fields.
 */
using Allabex.WinCrypto.PKCS7;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Web.Script.Serialization;

namespace Allabex.WinCrypto.Misc
{
    /// <summary>
    /// информация о сертификате
    /// </summary>
    internal class CertInfo
    {
        /// <summary>
        /// Set only when TryGetExtSubjectId succeeds; otherwise it stays null.
        /// </summary>
        public string ID;
        /// <summary>
        /// Set only when TryGetExtAuthorityKeyId succeeds; otherwise it stays null.
        /// </summary>
        public string IDCA;
        public string Serial;
        public string Fio;
        /// <summary>
        /// Certificate validity bounds, converted to UTC and formatted with DTFormat; the text
        /// carries no zone marker, so readers must treat it as UTC.
        /// </summary>
        public string NotBefore;
        public string NotAfter;
        /// <summary>
        /// Private key usage period in the same UTC text form; both stay null unless
        /// TryGetPrivateKeyUsagePeriod succeeds, and they are always set together.
        /// </summary>
        public string NotBeforePk;
        public string NotAfterPk;
        public string Subject;
        /// <summary>
        /// Subject name parts filled by fillSubIss; each holds whatever
        /// CertificateHelper.GetMarkerValue returns for its marker, which may be null or empty.
        /// </summary>
        public string SUB_CN;
        public string SUB_SN;
        public string SUB_G;
        public string SUB_T;
        public string SUB_E;
        public string SUB_O;
        public string SUB_OU;
        public string SUB_S;
        public string SUB_L;
        public string SUB_STREET;
        public string SUB_C;
        public string SUB_INN;
        public string SUB_SNILS;
        public string SUB_OGRN;
        public string Issuer;
        /// <summary>
        /// Issuer name parts, filled with the same markers and fallbacks as the subject ones.
        /// </summary>
        public string ISS_CN;
        public string ISS_SN;
        public string ISS_G;
        public string ISS_T;
        public string ISS_E;
        public string ISS_O;
        public string ISS_OU;
        public string ISS_S;
        public string ISS_L;
        public string ISS_STREET;
        public string ISS_C;
        public string ISS_INN;
        public string ISS_SNILS;
        public string ISS_OGRN;
        /// <summary>
        /// Dotted OID values and display names of the signature and public-key algorithms.
        /// </summary>
        public string SigAlgOid;
        public string SigAlgName;
        public string PubAlgOid;
        public string PubAlgName;
        /// <summary>
        /// The whole encoded certificate (RawData) as base64.
        /// </summary>
        public string BytesB64;
        /// <summary>
        /// Set only by the error constructor, which leaves every other field null.
        /// </summary>
        public string Error;
        /// <summary>
        /// Day-first, 24-hour pattern shared by toString and fromString; day 5, month 3 at 14:07:09
        /// renders as "05.03." followed by the four-digit year and " 14:07:09".
        /// </summary>
        private const string DTFormat = "dd.MM.yyyy HH:mm:ss";

        public CertInfo(X509Certificate2 cert)
        {
            using (PerformanceCounter pc = new PerformanceCounter(false, true, "CertInfo"))
            {
                string s;
                // The out value is copied only when the call returns true, so a failed lookup
                // leaves ID null.
                if (CertificateHelper.TryGetExtSubjectId(cert, out s))
                    ID = s;
                pc.Lap("CertInfo TryGetExtSubjectId");
                string f;
                if (CertificateHelper.TryGetExtAuthorityKeyId(cert, out f))
                    IDCA = f;
                pc.Lap("CertInfo TryGetExtAuthorityKeyId");


                Serial = cert.SerialNumber;
                // Converting with ToUniversalTime before formatting makes the text the same
                // whatever the machine's time zone.
                NotBefore = toString(cert.NotBefore.ToUniversalTime());
                NotAfter = toString(cert.NotAfter.ToUniversalTime());

                DateTime notBefore;
                DateTime notAfter;
                // Both ends of the period are written only on success; a certificate without this
                // period keeps NotBeforePk and NotAfterPk null.
                if (CertificateHelper.TryGetPrivateKeyUsagePeriod(cert, out notBefore, out notAfter))
                {
                    NotBeforePk = toString(notBefore.ToUniversalTime());
                    NotAfterPk = toString(notAfter.ToUniversalTime());
                }
                pc.Lap("CertInfo TryGetPrivateKeyUsagePeriod");

                Fio = CertificateHelper.GetFio(cert);

                Issuer = cert.Issuer;
                Subject = cert.Subject;
                pc.Lap("CertInfo GetFio");
                // Subject and Issuer above hold the full name strings; fillSubIss pulls single
                // attributes out of the same two names.
                fillSubIss(cert);
                pc.Lap("CertInfo fillSubIss");


                // Value is the dotted OID; FriendlyName is a display name that can be null for an
                // OID the platform cannot resolve.
                SigAlgOid = cert.SignatureAlgorithm.Value;
                pc.Lap("CertInfo SignatureAlgorithm.Value");
                SigAlgName = cert.SignatureAlgorithm.FriendlyName;
                pc.Lap("CertInfo SignatureAlgorithm.FriendlyName");
                PubAlgOid = cert.PublicKey.Oid.Value;
                pc.Lap("CertInfo PublicKey.Oid.Value");
                PubAlgName = cert.PublicKey.Oid.FriendlyName;
                pc.Lap("CertInfo PublicKey.Oid.FriendlyName");


                var bytes = cert.RawData;
                BytesB64 = Convert.ToBase64String(bytes);
                // The lap label includes the raw byte count, so the size can be read next to the
                // timing.
                pc.Lap("CertInfo ToBase64String " + Convert.ToString(bytes.Length)+" bytes");
            }
        }

        /// <summary>
        /// Reports a failure in place of certificate data; no certificate fields are filled.
        /// </summary>
        public CertInfo(string error)
        {
            Error = error;
        }

        /// <summary>
        /// Asks GetMarkerValue for one marker at a time, first against the subject name and then
        /// against the issuer name. Several attributes have fallback chains: a later marker is
        /// tried only when the earlier result is null or empty, so the first non-empty result wins.
        /// Both halves use the same markers in the same order.
        /// </summary>
        private void fillSubIss(X509Certificate2 cert)
        {
            using(PerformanceCounter pc=new PerformanceCounter(false,true, "fillSubIss"))
            {
                SUB_CN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "CN");
                SUB_SN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "SN");
                SUB_G = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "G");
                SUB_T = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "T");
                SUB_E = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "E");
                SUB_O = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "O");
                SUB_OU = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "OU");

                // The state may be found under "S" or "ST"; "ST" is consulted only if "S" yields
                // nothing.
                SUB_S = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "S");
                if (string.IsNullOrEmpty(SUB_S))
                    SUB_S = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "ST");

                SUB_L = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "L");
                SUB_STREET = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "STREET");
                SUB_C = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "C");

                pc.Lap("fillSubIss sub first");

                // INN tries the Latin marker first, then the localized resource marker, then the
                // dotted OID form; SNILS and OGRN below try the localized marker before the Latin
                // one.
                SUB_INN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "INN");
                if (string.IsNullOrEmpty(SUB_INN))
                    SUB_INN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject,
                        LocalizableResources.CertInfo_fillSubIss_ИНН);
                if (string.IsNullOrEmpty(SUB_INN))
                    SUB_INN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "1.2.643.3.131.1.1");

                // Lookup order is the localized resource marker, then "SNILS", then the OID form;
                // a name that holds only the OID attribute is filled by the third call after two
                // empty results.
                SUB_SNILS = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject,
                    LocalizableResources.CertInfo_fillSubIss_СНИЛС);
                if (string.IsNullOrEmpty(SUB_SNILS))
                    SUB_SNILS = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "SNILS");
                if (string.IsNullOrEmpty(SUB_SNILS))
                    SUB_SNILS = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "1.2.643.100.3");

                // Same three-step chain as SNILS.
                SUB_OGRN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject,
                    LocalizableResources.CertInfo_fillSubIss_ОГРН);
                if (string.IsNullOrEmpty(SUB_OGRN))
                    SUB_OGRN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "OGRN");
                if (string.IsNullOrEmpty(SUB_OGRN))
                    SUB_OGRN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Subject, "1.2.643.100.1");

                pc.Lap("fillSubIss sub inn snils ogrn");

                // Mirrors the subject block, including the S/ST fallback, but reads the issuer
                // name.
                ISS_CN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "CN");
                ISS_SN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "SN");
                ISS_G = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "G");
                ISS_T = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "T");
                ISS_E = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "E");
                ISS_O = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "O");
                ISS_OU = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "OU");
                ISS_S = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "S");
                if (string.IsNullOrEmpty(ISS_S))
                    ISS_S = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "ST");
                ISS_L = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "L");
                ISS_STREET = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "STREET");
                ISS_C = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "C");

                pc.Lap("fillSubIss iss first");

                // Same INN, SNILS and OGRN chains as for the subject.
                ISS_INN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "INN");
                if (string.IsNullOrEmpty(ISS_INN))
                    ISS_INN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer,
                        LocalizableResources.CertInfo_fillSubIss_ИНН);
                if (string.IsNullOrEmpty(ISS_INN))
                    ISS_INN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "1.2.643.3.131.1.1");

                ISS_SNILS = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer,
                    LocalizableResources.CertInfo_fillSubIss_СНИЛС);
                if (string.IsNullOrEmpty(ISS_SNILS))
                    ISS_SNILS = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "SNILS");
                if (string.IsNullOrEmpty(ISS_SNILS))
                    ISS_SNILS = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "1.2.643.100.3");

                ISS_OGRN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer,
                    LocalizableResources.CertInfo_fillSubIss_ОГРН);
                if (string.IsNullOrEmpty(ISS_OGRN))
                    ISS_OGRN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "OGRN");
                if (string.IsNullOrEmpty(ISS_OGRN))
                    ISS_OGRN = CertificateHelper.GetMarkerValue(cert, CertDistinguishedProperty.Issuer, "1.2.643.100.1");
                pc.Lap("fillSubIss iss inn snils ogrn");
            }
        }
        /// <summary>
        /// преобразовать строку в DateTime
        /// </summary>
        /// <param name="ds">строка</param>
        /// <returns>DateTime</returns>
        private DateTime fromString(string ds)
        {
            // ParseExact with the invariant culture accepts only text in exactly DTFormat and
            // throws FormatException otherwise; the result has DateTimeKind.Unspecified even
            // though toString wrote UTC values.
            return DateTime.ParseExact(ds, DTFormat, System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// преобразовать DateTime в строку
        /// </summary>
        /// <param name="dt">DateTime</param>
        /// <returns>строка</returns>
        private string toString(DateTime dt)
        {
            // Formats under the invariant culture, so the separators match those fromString
            // expects.
            return dt.ToString(DTFormat, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
