using System;
using System.Xml.Serialization;

namespace Allabex.WCF.UpdateService.Common.DTO
{
    /// <summary>
    /// A version number in the XML form the WCF data contract serializer gives System.Version
    /// (its four fields), so the SOAP (ASMX) service reads what WCF clients send.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://schemas.datacontract.org/2004/07/System")]
    public class Version
    {
        public int _Build { get; set; }

        public int _Major { get; set; }

        public int _Minor { get; set; }

        public int _Revision { get; set; }

        /// <summary>
        /// The text of the version as System.Version gives it: parts left undefined (-1) are
        /// omitted, so build 3 and revision -1 give "1.2.3".
        /// </summary>
        public override string ToString()
        {
            if (_Build < 0)
                return new System.Version(_Major, _Minor).ToString();
            if (_Revision < 0)
                return new System.Version(_Major, _Minor, _Build).ToString();
            return new System.Version(_Major, _Minor, _Build, _Revision).ToString();
        }
    }
}
