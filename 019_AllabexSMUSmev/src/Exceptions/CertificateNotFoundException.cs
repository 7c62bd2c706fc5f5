using System;
using System.Runtime.Serialization;

namespace Allabex.SMU.Smev.Exceptions
{
  /// <summary>
  /// Raised when the information system's signature is missing or not specified. The parameterless
  /// constructor supplies that message.
  /// </summary>
  [Serializable]
  public class CertificateNotFoundException : Exception
  {
    /// <summary>
    /// Конструктор.
    /// </summary>
    public CertificateNotFoundException()
      : base("Не найдена или не указана подпись информационной системы.") { }

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="message">Сообщение об ошибке.</param>
    public CertificateNotFoundException(string message)
      : base(message) { }

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="message">Сообщение об ошибке.</param>
    /// <param name="innerException">Вложенное исключение.</param>
    public CertificateNotFoundException(string message, Exception innerException)
      : base(message, innerException) { }

    /// <summary>
    /// Needed so the runtime can deserialize this serializable exception.
    /// </summary>
    protected CertificateNotFoundException(SerializationInfo info, StreamingContext context)
      : base(info, context) { }
  }
}
