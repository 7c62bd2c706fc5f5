using System;
using System.Reflection;
using System.Text;

namespace Allabex.WinCrypto
{
    /// <summary>
    ///   Параметры проверки сертификата.
    /// </summary>
    [Serializable]
    public class CheckParams
    {
        /// <summary>
        ///   Установить момент времени, на который строится цепочка проверки сертификата.
        ///   Если не установлено, цепочка строится для времени "now".
        /// </summary>
        public string ValidationTime;

        /// <summary>
        /// Defaults to true in the constructor, unlike the other flags.
        /// </summary>
        public bool CheckRevocation;

        /// <summary>
        ///   Установить признак проверки наличия сертификата в хранилище.
        /// </summary>
        public bool CheckInStorage;

        /// <summary>
        ///   Установить таймаут для загрузки URL в миллисекундах.
        /// </summary>
        public int UrlRetrievalTimeout;

        /// <summary>
        ///   Установить OID использования ключа.
        ///   Передается в виде списка значений, разделенных запятыми.
        /// </summary>
        public string CertUsageOids;

        /// <summary>
        /// Null means no value was given; the constructor sets it so.
        /// </summary>
        public int? SecretKeyValidity;

        public string NeedServiceVersion;

        public bool GenerateHtml;

        /// <summary>
        /// Lists every public field by reflection, so new fields show up in the output without
        /// extra code.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var field in GetType().GetFields())
            {
                sb.AppendFormat("{0}=[{1}] ", field.Name, field.GetValue(this));
            }

            return sb.ToString();
        }

        public CheckParams()
        {
            ValidationTime = "";
            CheckRevocation = true;
            // Default URL retrieval timeout of 5000 ms.
            UrlRetrievalTimeout = 5000;
            CertUsageOids = "";
            SecretKeyValidity = null;
            NeedServiceVersion = "";
            GenerateHtml = false;
        }
    }
}
