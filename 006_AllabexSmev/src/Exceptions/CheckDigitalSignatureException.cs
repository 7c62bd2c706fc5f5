using System;

namespace Allabex.Smev.Exceptions
{
    //Ошибка проверки цифровой подписи.
    public class CheckDigitalSignatureException : Exception
    {
        //Конструктор.
        public CheckDigitalSignatureException()
            : base("") { }

        //Конструктор.
        //Требует указание текста сообщения.
        public CheckDigitalSignatureException(string message)
            : base(message) { }

        //Конструктор.
        //Требует указание ошибки.
        public CheckDigitalSignatureException(Exception e)
            : base(e.Message, e) { }

        //Конструктор.
        //Требует указание текста сообщения и ошибки.
        public CheckDigitalSignatureException(string message, Exception e)
            : base(message, e) { }


        #region Свойства

        //Сообщение.
        public override string Message
        {
            // A null or empty base message, as from the parameterless constructor, is replaced by
            // the default text, so Message is never empty.
            get { return string.IsNullOrEmpty(base.Message) ? "Невозможно проверить ЭЦП." : base.Message; }
        }

        #endregion
    }
}
