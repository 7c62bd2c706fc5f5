/*
 * WCF contract where one operation receives messages of any SOAP action, and another answers HTTP
 * GET requests with XML.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Allabex.Smev
{
    [ServiceContract]
    public interface ISmevService
    {
        [OperationContract(Action = "*", ReplyAction = "*")]
        System.ServiceModel.Channels.Message ProcessMessage(System.ServiceModel.Channels.Message msg);
        /// <summary>
        /// The last URL path segment becomes the fileName argument.
        /// </summary>
        [WebGet(UriTemplate = "/{fileName}")]
		[OperationContract()]
		System.Xml.Linq.XElement GetFile(string fileName);
    }
}
