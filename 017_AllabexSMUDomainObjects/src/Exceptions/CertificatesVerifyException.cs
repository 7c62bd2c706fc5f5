/*
 * Exception for certificates that failed verification, which carries those certificates in a
 * public list. The constructor that takes certificates chains to the parameterless one, so it gets
 * the default message, and then copies the given sequence into the list.
 */
using System;
using System.Collections.Generic;
using Allabex.Core;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization;

namespace Allabex.SMU.DomainObjects.Exceptions
{
    /// <summary>
    /// Сертификаты не прошли проверку
    /// </summary>
    [Serializable]
    public class CertificatesVerifyException : Exception
    {
        public CertificatesVerifyException(IEnumerable<X509Certificate2> certificates)
            : this()
        {
            // AddRange enumerates the sequence once, and a null sequence throws
            // ArgumentNullException.
            Certificates.AddRange(certificates);
        }

        /// <summary>
        /// Сертификаты не прошедшие проверку
        /// </summary>
        public readonly List<X509Certificate2> Certificates = new List<X509Certificate2>();

        #region Constructors

        public CertificatesVerifyException()
            : base(@"Сертификаты не прошли проверку.")
        { 
        }

        public CertificatesVerifyException(string message)
            : base(message)
        {
        }

        public CertificatesVerifyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Only base exception state is restored here, so the Certificates list is empty after
        /// deserialization.
        /// </summary>
        protected CertificatesVerifyException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }

        #endregion

    }
}
