using System;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.WinCrypto
{
    /// <summary>
    /// Данные входного контекста.
    /// </summary>
    public class WinCryptoArgs
    {
        #region Public constructors

        public WinCryptoArgs()
        {
            // Defaults give a detached signature over arbitrary data, plain CMS rather than CAdES,
            // base64 output and only the signer's certificate included.
            WhatSign = TypeSign.Data;
            StoreLocation = StoreLocation.CurrentUser;
            Detached = true;
            Cades = false;
            CadesLong = false;
            // An empty OID leaves the hash algorithm unspecified.
            HashAlgOid = "";
            ResultInBase64 = true;
            CertInclude = TypeCertsInclude.Signer;
            // Null means the current time is used as the signing time.
            SigDate = null;
            // Null means the computed digest is used rather than a supplied one.
            MessageDigest = null;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Тип подписываемого объекта.
        /// </summary>
        public TypeSign WhatSign { get; set; }
        /// <summary>
        /// Расположение хранилища сертификата: StoreLocation.CurrentUser или StoreLocation.LocalMachine.
        /// </summary>
        public StoreLocation StoreLocation { get; set; }
        /// <summary>
        /// Сертификат подписанта.
        /// </summary>
        public X509Certificate2 Certificate { get; set; }
        /// <summary>
        /// Отделенность подписи.
        /// </summary>
        public bool Detached { get; set; }
        /// <summary>
        /// Необходимость создания подписи стандарта CAdES, true - создавать, false - не создавать.
        /// </summary>
        public bool Cades { get; set; }
        /// <summary>
        /// Необходимость создания подписи стандарта CAdES-X Long, true - создавать, false - не создавать.
        /// </summary>
        public bool CadesLong { get; set; }
        /// <summary>
        /// OID алгоритма хэширования.
        /// </summary>
        public string HashAlgOid { get; set; }
        /// <summary>
        /// Формат транспортировки выходного объекта, true - base64, false - byte.
        /// </summary>
        public bool ResultInBase64 { get; set; }
        /// <summary>
        /// Сертификаты, включаемые в подпись.
        /// </summary>
        public TypeCertsInclude CertInclude { get; set; }
        /// <summary>
        /// Дата подписания (если не указан, будет взято текущее время).
        /// </summary>
        public Nullable<DateTime> SigDate { get; set; }
        /// <summary>
        /// MessageDigest (если не указан, будет взято вычисленное значение).
        /// </summary>
        public byte[] MessageDigest { get; set; }
        /// <summary>
        /// Если истина - будет выполнено преобразование СМЭВ3 над данными и хешем.
        /// </summary>
        public bool Smev3Transform { get; set; }
        /// <summary>
        /// Если истина - будет выполнено преобразование охвата над данными и хешем.
        /// </summary>
        public bool EnvelopedTransform { get; set; }
        /// <summary>
        /// Данные, которые необходимо обработать самостоятельно (WhatSign=SignedInfo).
        /// Например, элемент SignedInfo целиком, отличающийся от элемента, автоматически генерируемого КриптоПро.
        /// </summary>
        public String SignedInfo { get; set; }
        /// <summary>
        /// Хэш входного блоба в base64.
        /// </summary>
        public String HashInBase64 { get; set; }
        /// <summary>
        /// Тип подписываемых данных.
        /// 0 - обычный блок;
        /// 1 - СМЭВ3.
        /// </summary>
        public int SignedInfoType { get; set; }
        #endregion

        #region Public enums

        /// <summary>
        /// Подписываемый объект.
        /// </summary>
        public enum TypeSign
        {
            /// <summary>
            /// Member order fixes the underlying integer values (0, 1, 2), so reordering changes
            /// any stored or marshalled value.
            /// </summary>
            Data, //данные произвольного формата 
            Xml, //подписываемый документ представлен в формате XML
            Hash //хеш
        }
        /// <summary>
        /// Сертификаты, включаемые в подпись.
        /// </summary>
        public enum TypeCertsInclude
        {
            /// <summary>
            /// Values are 0, 1 and 2 in declaration order; keep the order if the numbers are
            /// persisted or passed on.
            /// </summary>
            None,
            Signer,
            All
        }

        #endregion
    }
}
