using System;
using System.Xml.Serialization;

namespace Allabex.WCF.UpdateService.Common.DTO
{
    /// <summary>
    /// The client information of the SOAP (ASMX) update service, in the XML form WCF clients send
    /// for Allabex.WCF.Common.ClientInfo.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://schemas.datacontract.org/2004/07/Allabex.WCF.Common")]
    public class ClientInfo
    {
    }
}
