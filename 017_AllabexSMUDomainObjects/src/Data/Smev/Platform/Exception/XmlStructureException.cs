/*
 * Signals an error found while checking XML structure; Message defaults to a fixed Russian text
 * when no message, or an empty one, was supplied.
 */
using System;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.Exception
{
    public class XmlStructureException : System.Exception
    {
        public XmlStructureException() : base("") { }

        public XmlStructureException(string message) : base(message) { }

        public override string Message
        {
            get
            {
                return !String.IsNullOrEmpty(base.Message) ? base.Message : "Возникла ошибка при проверке структуры XML.";
            }
        }
    }
}
