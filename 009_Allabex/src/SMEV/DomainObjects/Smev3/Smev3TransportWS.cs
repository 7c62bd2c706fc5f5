/*
 * Exposes SMEV 3 transport operations as adapter commands. Each method resolves a transport for
 * the given connection settings through the injected delegate and forwards the call with the
 * cancellation token. It then returns either the shared EmptyResult or the transport's data. The
 * constants let callers name commands and arguments without writing method names by hand.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Data;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    public class Smev3TransportWS : IAdapter
    {
        /// <summary>
        /// Command names (the methods below) and argument names that clients send.
        /// </summary>
        public const string OutputRequestSaveName = nameof(OutputRequestSaveAsync);
        public const string OutputResponseSaveName = nameof(OutputResponseSaveAsync);
        public const string SetInformationTypeName = nameof(SetInfoTypeAsync);
        /// <summary>
        /// Constant names differ from the method names they hold, and the value sent is the method
        /// name; for example, OutputAttachmentsListName is "GetAttachmentsAsync".
        /// </summary>
        public const string OutputAttachmentsListName = nameof(GetAttachmentsAsync);
        public const string OutputAttachmentsRemoveName = nameof(DeleteAttachmentsAsync);
        public const string AttachmentsSaveName = nameof(AttachmentsSaveAsync);
        /// <summary>
        /// These match the parameter names of the methods below as literals, so renaming a
        /// parameter needs a matching change here.
        /// </summary>
        public const string LinkParameterName = "link";
        public const string InfoTypeParameterName = "infoType";
        public const string LinkListParameterName = "linkUps";

        /// <summary>
        /// Delegate that yields a transport for a set of connection settings; every command calls
        /// it anew rather than keeping a transport.
        /// </summary>
        private readonly GetSmev3Transport m_getSmev3Transport;

        public Smev3TransportWS(GetSmev3Transport getSmev3Transport)
        {
            m_getSmev3Transport = getSmev3Transport;
        }

        /// <summary>
        /// send is passed to the transport unchanged, and the caller gets the shared EmptyResult
        /// once the save completes.
        /// </summary>
        public async Task<EmptyResult> OutputRequestSaveAsync(ConnectionSettings connectionSettings, Smev3SaveOutputRequest outputRequest, bool send, CancellationToken cancellationToken)
        {
            var transport = m_getSmev3Transport(connectionSettings);
            await transport.OutputRequestSaveAsync(outputRequest, send, cancellationToken).ConfigureAwait(false);
            return EmptyResult.Result;
        }

        public async Task<EmptyResult> OutputResponseSaveAsync(ConnectionSettings connectionSettings, Smev3SaveOutputResponse outputResponse, bool send, CancellationToken cancellationToken)
        {
            var transport = m_getSmev3Transport(connectionSettings);
            await transport.OutputResponseSaveAsync(outputResponse, send, cancellationToken).ConfigureAwait(false);
            return EmptyResult.Result;
        }

        public async Task<EmptyResult> SetInfoTypeAsync(ConnectionSettings connectionSettings, int link, Smev3InfoType infoType, CancellationToken cancellationToken)
        {
            var transport = m_getSmev3Transport(connectionSettings);
            await transport.SetInfoTypeAsync(link, infoType, cancellationToken).ConfigureAwait(false);
            return EmptyResult.Result;
        }

        public async Task<ObjectResult<Dictionary<int, Smev3Attachments>>> GetAttachmentsAsync(
            ConnectionSettings connectionSettings, List<int> linkUps, CancellationToken cancellationToken
        )
        {
            var transport = m_getSmev3Transport(connectionSettings);
            // Links are fetched one at a time in list order. A repeated link makes Dictionary.Add
            // throw ArgumentException after its second fetch. For example, linkUps [5, 7] gives
            // two transport calls and keys 5 and 7; a null list throws before any call.
            var dict = new Dictionary<int, Smev3Attachments>(linkUps.Count);
            foreach (var linkUp in linkUps)
            {
                var attachments = await transport.GetAttachmentsAsync(linkUp, cancellationToken);
                dict.Add(linkUp, attachments);
            }
            return new ObjectResult<Dictionary<int, Smev3Attachments>>(dict);
        }

        public async Task<EmptyResult> DeleteAttachmentsAsync(
            ConnectionSettings connectionSettings,
            int link,
            CancellationToken cancellationToken
        )
        {
            var transport = m_getSmev3Transport(connectionSettings);
            await transport.DeleteAttachmentsAsync(link, cancellationToken).ConfigureAwait(false);
            return EmptyResult.Result;
        }

        /// <summary>
        /// Returns the transport's HtmlResult as it is, unlike the other commands, which reply with
        /// EmptyResult.
        /// </summary>
        public async Task<HtmlResult> AttachmentsSaveAsync(ConnectionSettings connectionSettings, List<Smev3SaveAttachment> attachments, CancellationToken cancellationToken)
        {
            var transport = m_getSmev3Transport(connectionSettings);
            return await transport.AttachmentsSaveAsync(attachments, cancellationToken);
        }
    }
}
