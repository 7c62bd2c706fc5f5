using System.Xml;
using Allabex.SMEV.WS.Smev3.Wrapper;

namespace Allabex.SMEV.WS.Smev3.Proxy
{
    /// <summary>
    /// The messages of one version of the SMEV 3 message exchange: builds the XML of the requests
    /// from the wrappers (unsigned) and reads the replies into the wrappers.
    /// </summary>
    public interface ISmev3Proxy
    {
        /// <summary>
        /// Namespace of the messages (types) of the version.
        /// </summary>
        string TypesNamespace { get; }

        /// <summary>
        /// Namespace of the basic types of the version (attachments, primary content).
        /// </summary>
        string BasicNamespace { get; }

        XmlElement CreateSendRequest(Smev3SendRequestRequest request, string nodeId);

        XmlElement CreateSendResponse(Smev3SendResponseRequest request);

        XmlElement CreateGetRequest(ISmev3GetBase request, string nodeId);

        XmlElement CreateGetResponse(ISmev3GetBase request, string nodeId);

        XmlElement CreateGetStatus(Smev3GetStatusRequest request);

        XmlElement CreateAck(Smev3AckRequest request);
    }
}
