/*
 * Exception for a signing certificate that is missing or not specified; Message falls back to a
 * fixed default text whenever the constructor was given a null or empty message.
 */
namespace Allabex.SMU.DomainObjects.Exceptions
{
    /// <summary>
    /// Сертификат для подписи не найден
    /// </summary>
    public class CertificateNotFoundException : System.Exception
    {
        public override string Message
        {
            get
            {
                if (!string.IsNullOrEmpty(base.Message))
                    return base.Message;
                return "Не найдена или не указана подпись ИС.";
            }
        }

        #region Constructors
        /// <summary>
        /// Passes an empty string, so the Message override returns the default text.
        /// </summary>
        public CertificateNotFoundException()
            : base("")
        { }

        public CertificateNotFoundException(string message)
            : base(message)
        { }

        public CertificateNotFoundException(string message, System.Exception innerException)
            : base(message, innerException)
        { }
        #endregion
    }
}
