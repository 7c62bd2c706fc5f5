/*
 * Builds the validated response for an issuance-documents request and then reshapes the request's
 * stored attachments. The response content comes from the first row of the first data table: the
 * ЕПГУ environment, ISC, OKTMO and an order-status change. Once the base class has built the
 * response content, attachments are deleted unless the status code is 3. Whatever attachments
 * remain are then written to a working directory and compressed into one zip. That zip replaces
 * them on the transport.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Extensions;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.IssuanceDocuments.v2_0_1;
using Allabex.Utilities;
using static Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.IssuanceDocuments.v2_0_1.IssuanceDocuments_v2_0_1;
using EnvType = Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.IssuanceDocuments.v2_0_1.IssuanceDocuments_v2_0_1.EnvType;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.ALLABEX
{
    /// <summary>
    /// Adapter that adds attachment deletion and zip packing to the standard SMEV 3 response flow.
    /// </summary>
    public class IssuanceDocumentsAdapter : Smev3Adapter
    {
        public IssuanceDocumentsAdapter(Smev3AdapterDeps deps) :
            base(deps)
        {
        }

        /// <summary>
        /// The order matters. Base content is built first, then status-based deletion runs, then
        /// packing, so packing only sees attachments that survived the deletion step.
        /// </summary>
        protected override async Task MakeResponseMessagePrimaryContentAsync(Smev3OutRespData outData, CancellationToken cancellationToken)
        {
            await base.MakeResponseMessagePrimaryContentAsync(outData, cancellationToken).ConfigureAwait(false);
            await DeleteAttachmentsAsync(outData, cancellationToken).ConfigureAwait(false);
            await PackAttachmentsAsync(outData, cancellationToken).ConfigureAwait(false);
        }

        protected override async Task<XmlValidate> GetResponseXmlAsync(Smev3OutRespData outData, CancellationToken cancellationToken)
        {
            // When the environment column is empty, GetResponse records a protocol error and
            // returns null, and that null is what gets wrapped here.
            FormDataResponseType response = GetResponse(outData);
            XmlValidate validate = new XmlValidate(response, IssuanceDocuments_v2_0_1.XSD);
            return await Task.FromResult(validate);
        }

        private async Task PackAttachmentsAsync(Smev3OutRespData outData, CancellationToken ct)
        {
            // Nothing is fetched or repacked once the response already carries errors.
            if (outData.HasErrors)
                return;
            // Attachments are requested for this single link only, so the first dictionary entry
            // is the only one expected.
            Dictionary<int, Smev3Attachments> attachments = await Deps.TransportProxy
                .GetAttachmentsAsync(outData.DataSource, new List<int> { outData.LinkInt }, ct)
                .ConfigureAwait(false);
            if (attachments == null || attachments.Count == 0)
                return;
            var first = attachments.First();
            await PackAttachmentsAsync(outData, first.Key, first.Value, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Packs one link's attachments into a single zip. Nothing is done when there are no
        /// attachments or any of them already has a .zip extension, so an already packed set is not
        /// zipped again.
        /// </summary>
        private async Task PackAttachmentsAsync(Smev3OutRespData outData, int link, Smev3Attachments attachments, CancellationToken ct)
        {
            if (attachments == null || attachments.Count == 0)
                return;
            if (attachments.Any(attachment => ".zip".EqualsOIC(Path.GetExtension(attachment.Name))))
                return;
            string workPath = GetWorkPath(outData.WorkId);
            string zip = null;
            try
            {
                // Each attachment lands in the working directory under its own name, so two
                // attachments with the same name overwrite each other before compression.
                foreach (Smev3Attachment attachment in attachments)
                {
                    string filePath = Path.Combine(workPath, attachment.Name);
                    File.WriteAllBytes(filePath, attachment.Data);
                }
                // For example, attachments report.pdf and scan.jpg are compressed into
                // <workPath>.zip, which is then renamed to report.zip after the first attachment.
                zip = CompressDirectory(workPath);
                zip = RenameZip(zip, attachments[0].Name);

                // The originals are removed from the transport before the zip is added, so the
                // link ends up holding only the packed file.
                await Deps.TransportProxy.DeleteAttachmentsAsync(outData.DataSource, link, ct).ConfigureAwait(false);
                
                AddAttachment(outData, zip);

                PathHelper.DeleteFile(zip);
            }
            finally
            {
                // The working directory is removed on every exit. The zip is also removed here if
                // an exception came before its normal deletion.
                PathHelper.DeleteDirectory(workPath);
                if (zip != null && File.Exists(zip))
                    PathHelper.DeleteFile(zip);
            }
        }

        /// <summary>
        /// Keeps the zip in its own directory and takes the name of the first attachment, with that
        /// attachment's extension replaced by .zip.
        /// </summary>
        private static string RenameZip(string zipFile, string attachmentFile)
        {
            string fileName = Path.GetFileNameWithoutExtension(attachmentFile);
            string sourceDir = Path.GetDirectoryName(zipFile) ?? string.Empty;
            string renamed = Path.Combine(sourceDir, fileName + ".zip");
            PathHelper.RenameFile(zipFile, renamed);
            return renamed;
        }

        private static string CompressDirectory(string workPath)
        {
            // Trailing separators are trimmed so the archive is created next to the working
            // directory, not inside it. Compressing a directory into a file within itself would
            // include or lock that file.
            string targetZip = workPath.TrimEnd('\\', '/') + ".zip";
            ZipFile.CreateFromDirectory(workPath, targetZip);
            return targetZip;
        }

        /// <summary>
        /// Clears the link's stored attachments for every status code except 3, and skips
        /// everything when the response already has errors.
        /// </summary>
        private async Task DeleteAttachmentsAsync(Smev3OutRespData outData, CancellationToken ct)
        {
            if (outData.HasErrors)
                return;
            DataRow row = outData.Data.Tables[0].Rows[0];
            sbyte statusCode = row["status_code"].To<sbyte>();
            if (statusCode == 3)
                return;
            await Deps.TransportProxy.DeleteAttachmentsAsync(outData.DataSource, outData.LinkInt, ct).ConfigureAwait(false);
        }

        private static FormDataResponseType GetResponse(Smev3OutRespData outData)
        {
            DataRow row = outData.Data.Tables[0].Rows[0];
            // The environment is required. Its integer value is cast directly to EnvType further
            // down, so it must match one of that enum's numeric values.
            int? envType = row["epgu_env_type"].To<int?>();
            if (!envType.HasValue)
            {
                outData.Protocol.Errors.Add("Не указана среда ЕПГУ.");
                return null;
            }
            object oktmo = row["oktmo"];
            object isc = row["isc"];
            object orderId = row["order_id"];
            sbyte statusCode = row["status_code"].To<sbyte>();
            object comment = row["comment"];
            object cancelAllowed = row["cancel_allowed"];
            object sendMessageAllowed = row["send_message_allowed"];
            // The order ID becomes the portal ID as a long, and the status code is carried as a
            // signed byte tech code.
            var changeOrderInfo = new changeOrderInfoType
            {
                OrderId = new orderIdType
                {
                    PguId = orderId.To<long>()
                },
                StatusCode = new statusCodeType
                {
                    TechCode = statusCode
                },
                Comment = comment.To<string>(),
                CancelAllowed = cancelAllowed.To<bool>(),
                SendMessageAllowed = sendMessageAllowed.To<bool>()
            };
            var response = new FormDataResponseType
            {
                Env = (EnvType)envType.Value,
                Isc = isc.To<string>(),
                Oktmo = oktmo.To<string>(),
                Item = changeOrderInfo
            };

            return response;
        }
    }
}
