using System;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
	[Serializable]
	public static class Namespaces
	{
	    public static string SmevNameSpace(string version)
	    {
            return "http://smev.gosuslugi.ru/" + version;
	    }

	    public static string Smev3NameSpace(string version)
	    {
	        return "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/" + version;
	    }
        
		public static string Smev3FaultsNameSpace(string version)
		{
			return "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/faults/" + version;
		}

	    public static string Smev3BasicNameSpace(string version)
	    {
	        return "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/basic/" + version;
	    }

		/// <summary>
		/// These are public static fields that are not readonly, so any reassignment changes every
		/// later lookup.
		/// </summary>
		public static string SoapNameSpace = "http://schemas.xmlsoap.org/soap/envelope/";
		public static string XmlSigNameSpace = "http://www.w3.org/2000/09/xmldsig#";
		public static string XopNameSpace = "http://www.w3.org/2004/08/xop/include";
		public static string WsuNameSpace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
		public static string WsseNameSpace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
	}
}
