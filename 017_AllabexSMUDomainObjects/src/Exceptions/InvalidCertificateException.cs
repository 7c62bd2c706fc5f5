/*
 * Exception for a sender's signature that failed validation; Message returns a fixed default text
 * when base.Message is null or empty.
 */
namespace Allabex.SMU.DomainObjects.Exceptions
{
    /// <summary>
    /// Подпись отправителя ИС не прошла проверку
    /// </summary>
    public class InvalidCertificateException : System.Exception
    {
        #region Constructors
        /// <summary>
        /// Passes an empty string, so the Message override supplies the default text.
        /// </summary>
        public InvalidCertificateException()
            : base("")
        { }

        public InvalidCertificateException(string message)
            : base(message)
        { }

        public InvalidCertificateException(string message, System.Exception innerException)
            : base(message, innerException)
        { }
        #endregion

        public override string Message
        {
            get
            {
                if (!string.IsNullOrEmpty(base.Message))
                    return base.Message;
                return "Подпись не прошла проверку валидации.";
            }
        }
    }
}
