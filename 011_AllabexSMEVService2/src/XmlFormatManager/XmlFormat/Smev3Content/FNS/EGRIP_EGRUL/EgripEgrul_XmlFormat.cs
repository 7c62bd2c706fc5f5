/*
 * Base for FNS extract formats. ResponseSaveAsync asks the subclass's GetRespData for a document
 * id and result code, then writes them with the response link through the stored procedure
 * dbo.FNS_EGRIP_EGRUL_RESP_SAVE.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.EGRIP_EGRUL
{
    public abstract class EgripEgrul_XmlFormat : Smev3XmlFormat
    {
        protected EgripEgrul_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat,
            XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
        {

        }

        /// <summary>
        /// Immutable pair of the two values a subclass extracts from a response; a subclass may
        /// leave the result code null.
        /// </summary>
        protected class EgripEgrulRespData
        {
            public string DocId { get; }
            public string ResultCode { get; }

            public EgripEgrulRespData(string docId, string resultCode)
            {
                DocId = docId;
                ResultCode = resultCode;
            }
        }

        protected abstract EgripEgrulRespData GetRespData(Smev3InfoType infoType, XmlElement element);

        protected async Task ResponseSaveAsync(int linkInResp, Smev3InfoType infoType, XmlElement element, CancellationToken cancellationToken)
        {
            // Extraction happens before a client is opened, so a response that cannot be parsed
            // fails without touching the database.
            EgripEgrulRespData respData = GetRespData(infoType, element);

            await ResponseSaveAsync(linkInResp, respData, cancellationToken).ConfigureAwait(false);
        }

        private async Task ResponseSaveAsync(int linkInResp, EgripEgrulRespData dataResponse, CancellationToken cancellationToken)
        {
            // The client is disposed when the method returns, after the procedure has run.
            using var client = await GetDbClientAsync(cancellationToken).ConfigureAwait(false);

            var parameters = new Dictionary<string, object>
            {
                { "LinkInResp", linkInResp },
                { "DocId", dataResponse.DocId },
                { "ResultCode", dataResponse.ResultCode },
            };

            client.AddParameters(parameters);

            await client.ExecuteNonQuerySpAsync("dbo.FNS_EGRIP_EGRUL_RESP_SAVE").ConfigureAwait(false);
        }
    }
}
