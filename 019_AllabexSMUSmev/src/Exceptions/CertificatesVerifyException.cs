using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.SMU.Smev.Exceptions
{
  /// <summary>
  /// Raised when certificates fail verification. The constructor taking certificates keeps them in
  /// Certificates; the other constructors leave that list empty.
  /// </summary>
  [Serializable]
  public class CertificatesVerifyException : Exception
  {
    /// <summary>
    /// Конструктор.
    /// </summary>
    public CertificatesVerifyException(IEnumerable<X509Certificate2> certificates)
      : this()
    {
      // The list already exists here because this() runs the field initializer. A null argument
      // makes AddRange throw.
      Certificates.AddRange(certificates);
    }

    /// <summary>
    /// Сертификаты не прошедшие проверку.
    /// </summary>
    public readonly List<X509Certificate2> Certificates = new List<X509Certificate2>();

    /// <summary>
    /// Конструктор.
    /// </summary>
    public CertificatesVerifyException()
      : base("Сертификаты не прошли проверку.") { }

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="message">Сообщение об ошибке.</param>
    public CertificatesVerifyException(string message)
      : base(message) { }

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="message">Сообщение об ошибке.</param>
    /// <param name="innerException">Вложенное исключение.</param>
    public CertificatesVerifyException(string message, Exception innerException)
      : base(message, innerException) { }

    /// <summary>
    /// Needed so the runtime can deserialize this serializable exception.
    /// </summary>
    protected CertificatesVerifyException(SerializationInfo info, StreamingContext context)
      : base(info, context) { }
  }
}
