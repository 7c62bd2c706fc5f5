/*
 * Signals an error found while checking an XSD schema structure, with a fixed Russian default
 * Message for a null or empty message.
 */
using System;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Exception
{
    public class XsdStructureException : System.Exception
    {
        public XsdStructureException() : base("") { }

        public XsdStructureException(string message) : base(message) { }

        public override string Message
        {
            get
            {
                return !String.IsNullOrEmpty(base.Message) ? base.Message : "Возникла ошибка при проверке структуры XSD-схемы.";
            }
        }
    }
}
