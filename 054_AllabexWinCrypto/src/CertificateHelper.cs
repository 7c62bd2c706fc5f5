using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

namespace Allabex.WinCrypto
{
    public static class CertificateHelper
    {
        /// <summary>
        ///   Получить ФИО владельца по сертификату
        /// </summary>
        /// <param name="cert"> </param>
        /// <returns> ФИО </returns>
        public static string GetFio(this X509Certificate2 cert)
        {
            // Если не ИП, то по-умолчанию
            string fio = GetMarkerValue(cert, CertDistinguishedProperty.Subject, "CN");
            // Если ИП
            string fam = GetMarkerValue(cert, CertDistinguishedProperty.Subject, "SN");
            // A name built from SN and G takes precedence over CN; CN is used only when both are
            // empty.
            string nam = GetMarkerValue(cert, CertDistinguishedProperty.Subject, "G");
            if (string.IsNullOrEmpty(fam) && string.IsNullOrEmpty(nam))
            {
                return fio;
            }
            // If only one of SN or G is present, the result has a leading or trailing space.
            return string.Format("{0} {1}", fam, nam);
        }

        /// <summary>
        /// Получить значение атрибута субъекта или издателя сертификата.
        /// </summary>
        /// <param name="cert">Сертификат</param>
        /// <param name="prop">свойство, Issuer или Subject</param>
        /// <param name="marker">C, L, S, O, OU, T,CN, E, R, SN, I, G, INN, OGRN, SNILS, payment-account, correspondent-account, BIC.</param>
        /// <returns></returns>
        public static string GetMarkerValue(this X509Certificate2 cert, CertDistinguishedProperty prop, string marker)
        {
            string subject = "";
            // Any other enum value leaves the search string empty, which yields an empty result.
            switch (prop)
            {
                case CertDistinguishedProperty.Subject:
                    subject = cert.Subject;
                    break;
                case CertDistinguishedProperty.Issuer:
                    subject = cert.Issuer;
                    break;
            }
            return GetMarkerValue(subject, marker);
        }

        /// <summary>
        /// Trim quotes if need.
        /// Исправление пробелов и кавычек
        /// </summary>
        /// <param name="str"> The string. </param>
        /// <returns> </returns>
        public static String TrimQuotesIfNeed(String str)
        {
            // Only a value wrapped in quotes at both ends is unwrapped; doubled quotes inside
            // become single, e.g. "A ""B""" becomes A "B".
            if (str.Length > 1 && (str[0] == '"') && (str[str.Length - 1] == '"'))
            {
                return str.Substring(1, str.Length - 2).Replace(@"""""", @"""");
            }
            return str;
        }

        /// <summary>
        /// Gets the value of an attribute in an X501 name, such as CN, C, or S.
        /// Получить значение атрибута в X501 имени, напр: CN, C, или S.
        /// </summary>
        /// <param name="x500Value"> Value of the X501 to search. </param>
        /// <param name="marker"> The X500 attribute or "marker" to retrieve. </param>
        /// <returns> The value of the requested marker. </returns>
        public static string GetMarkerValue(String x500Value, string marker)
        {
            // The marker goes into the pattern unescaped, and the value runs lazily up to the next
            // ", NAME=" or the end, so a comma inside quotes followed by a NAME= would cut the
            // value short. The lookbehind needs a word boundary, so "N" does not match inside
            // "CN=".
            Match m = Regex.Match(x500Value, @"(?<=\b" + marker + @"\=).*?(?=,\s*\w+\=|$)");
            String approximateMarkedValue = "";
            if (m.Success)
            {
                approximateMarkedValue = TrimQuotesIfNeed(m.Value);
            }
            return approximateMarkedValue;
        }

        public static bool TryGetPrivateKeyUsagePeriod(this X509Certificate2 cert, out DateTime notBefore, out DateTime notAfter)
        {
            notBefore = DateTime.MinValue;
            notAfter = DateTime.MinValue;

            // Returns false when the extension is absent; otherwise parsing assumes a fixed
            // layout.
            X509Extension ext = cert.Extensions.OfType<X509Extension>().FirstOrDefault(p => p.Oid.Value == "2.5.29.16"); // Private Key Usage Period
            if (ext == null)
            {
                return false;
            }

            // Reads both dates at fixed byte offsets as 14-character yyyyMMddHHmmss strings; an
            // encoding with other lengths or only one date makes ParseExact throw.
            string beforeString = Encoding.UTF8.GetString(ext.RawData, 4, 14);
            string afterString = Encoding.UTF8.GetString(ext.RawData, 21, 14);

            DateTime before = DateTime.ParseExact(beforeString, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            DateTime after = DateTime.ParseExact(afterString, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);

            // The parsed values have an unspecified kind, so ToLocalTime treats them as local
            // already and may shift them.
            notBefore = before.ToLocalTime();
            notAfter = after.ToLocalTime();

            return true;
        }

        /// <summary>
        /// Получить значение расширения
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool TryGetExtSubjectId(this X509Certificate2 cert, out string id)
        {
            id = string.Empty;
            X509SubjectKeyIdentifierExtension subid = cert.Extensions.OfType<X509SubjectKeyIdentifierExtension>().FirstOrDefault(p => p.Oid.Value == "2.5.29.14"); // Идентификатор ключа субъекта
            if (subid == null)
            {
                return false;
            }
            id = subid.SubjectKeyIdentifier;

            return true;
        }

        /// <summary>
        /// Получить значение расширения
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool TryGetExtAuthorityKeyId(this X509Certificate2 cert, out string id)
        {
            id = string.Empty;
            X509Extension authid = cert.Extensions.OfType<X509Extension>().FirstOrDefault(p => p.Oid.Value == "2.5.29.35"); // Идентификатор ключа центра сертификации
            if (authid == null)
            {
                return false;
            }

            // Parses the text form of the extension, which depends on the system language; hence
            // both the Russian and English labels. E.g. "KeyID=ab 12 cd" gives "AB12CD".
            var m = Regex.Match(authid.Format(false), "(?:Идентификатор ключа|KeyID)=([a-zA-Z0-9 ]+)", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                id = m.Groups[1].Value.Replace(" ", null).ToUpper();
                return true;
            }
            return false;
        }
    }
}
