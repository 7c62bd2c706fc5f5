/*
 * Reads a web service's WSDL through WebServiceUri and sets Smev3Version from the targetNamespace
 * attribute of its root element, matched exactly against three message-exchange namespaces.
 * Smev3Version keeps its default, Version311, until GetWebServiceInfo succeeds, so callers must
 * call that method first to learn the real version.
 */
using System;
using System.Xml;
using Allabex.SMU.WS.WS;

namespace Allabex.SMU.WS.SMEV3
{
    /// <summary>
    /// Клиент СМЭВ 3: читает описание сервиса (WSDL) и определяет по его пространству имён версию СМЭВ 3.
    /// </summary>
    public class Smev3Client
    {
        public const string NAMESPACE_SMEV_3_1_1 = "urn://x-artefacts-smev-gov-ru/services/message-exchange/1.1";
        public const string NAMESPACE_SMEV_3_1_2 = "urn://x-artefacts-smev-gov-ru/services/message-exchange/1.2";
        public const string NAMESPACE_SMEV_3_1_3 = "urn://x-artefacts-smev-gov-ru/services/message-exchange/1.3";

        public Smev3Client(WebServiceUri uri)
        {
            WebServiceUri = uri ?? throw new ArgumentNullException(nameof(uri));
        }

        public WebServiceUri WebServiceUri { get; }

        public Smev3Version Smev3Version { get; private set; }

        /// <summary>
        /// Загружает описание сервиса; неизвестное пространство имён - NotSupportedException.
        /// </summary>
        public void GetWebServiceInfo()
        {
            var document = WebServiceUri.LoadDescription();
            // A missing root element gives null and an absent attribute gives an empty string;
            // neither matches a case, so both end in NotSupportedException, as does a namespace
            // spelled any other way, and the previous version is then left unchanged.
            switch (document.DocumentElement?.GetAttribute("targetNamespace"))
            {
                case NAMESPACE_SMEV_3_1_1:
                    Smev3Version = Smev3Version.Version311;
                    break;
                case NAMESPACE_SMEV_3_1_2:
                    Smev3Version = Smev3Version.Version312;
                    break;
                case NAMESPACE_SMEV_3_1_3:
                    Smev3Version = Smev3Version.Version313;
                    break;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
