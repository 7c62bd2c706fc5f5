/*
 * One ErrorMessage element of an error reply, read by XmlSerializer.
 */
using System.Xml.Serialization;

namespace Allabex.WebNext.GZ.Service.RtsZmo.Types
{
    public class Error
    {
        [XmlElement("ErrorMessage")]
        public string ErrorMessage { get; set; }
    }
}
