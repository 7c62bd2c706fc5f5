/*
 * Builds the three XML payloads for a Rosreestr EGRN request of version 1.1.2 from a DataSet,
 * reading each value by column name from the first row of the first table. GetEgrnRequestEGRNAsync
 * assembles the main request from a header, declarant, request details, delivery details and
 * agreements, using the helpers here and those inherited from EgrnAdapter. It returns null once
 * the protocol holds errors; otherwise it copies the shared DocumentRefer collection into the
 * header. DocumentRefer is cleared at the start and read only at the end, so anything added to it
 * while the parts are built ends up in the header. GetStatementRequest and GetRequest only map
 * cell values and file names into the generated statement and file-list types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.SMEV.DomainModels.Images;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TStatementCommons_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DAgreements_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DActionCode_v0_1;
using Allabex.SMEV.XML.Extensions;
using ConvertExtension = Allabex.SMEV.Utils.Extensions.ConvertExtension;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    /// <summary>
    /// Адаптер для ЕГРН версии 1.1.2.
    /// </summary>
    public partial class EgrnAdapter_v1_1_2 : EgrnAdapter
    {
        #region Constructors

        /// <summary>
        /// <see cref="EgrnAdapter"/>.
        /// </summary>
        /// <inheritdoc cref="EgrnAdapter"/>
        public EgrnAdapter_v1_1_2(Smev3AdapterDeps deps, ModelProvider<ImagesModel> imagesModelProvider, ImagesTools imagesTools)
            : base(deps, imagesModelProvider, imagesTools)
        {
        }

        #endregion
        
        #region Implementation of EgrnAdapter
        
        /// <inheritdoc />
        protected override string? REQUEST_EGRN_XSD => RequestEGRN_v0_18.XSD;

        /// <inheritdoc />
        protected override async Task<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequestEGRN.IEGRNRequest?> GetEgrnRequestEGRNAsync(
            Tools.Protocol parentProtocol,
            Smev3OutData outData,
            CancellationToken cancellationToken)
        {
            // Clears documents left over from an earlier call, so they cannot leak into this
            // request's AppliedDocument list.
            DocumentRefer.Clear();

            // No error check sits between the calls, so every part is built even when an earlier
            // part has already logged problems. The protocol therefore collects all problems in
            // one pass.
            var header = await GetEgrnRequestHeaderAsync(parentProtocol, outData, outData.Data, cancellationToken).ConfigureAwait(false);
            var declarant = await GetEgrnRequestDeclarantAsync<TEGRNRequestDeclarant>(parentProtocol, outData, outData.Data, cancellationToken).ConfigureAwait(false);
            var requestDetails = await GetEgrnRequestDetailsAsync(parentProtocol, outData, outData.Data, cancellationToken).ConfigureAwait(false);
            var deliveryDetails = await GetEgrnRequestDeliveryDetailsAsync(parentProtocol, outData, outData.Data, cancellationToken).ConfigureAwait(false);
            // Agreements are read straight from the DataSet and need no protocol or async lookup,
            // unlike the other parts.
            var statementAgreements = GetEgrnRequestAgreements<TEGRNRequestAgreements, DPersDataAgreements, DActualDataAgreements, DQualityOfServiceAgreements>(outData.Data);

            // The id cell is converted to Guid? before becoming a string, so the request ID is
            // taken as a GUID value rather than as raw cell text.
            var request = new TEGRNRequest
            {
                ID = outData.Data
                    .GetCellValue(0, 0, "id")
                    .To<Guid?>()
                    .To<string>(),
                Header = header,
                Declarant = declarant,
                RequestDetails = requestDetails,
                DeliveryDetails = deliveryDetails,
                StatementAgreements = statementAgreements
            };

            // This check runs only after all parts exist, so any error logged by any helper aborts
            // the whole request and the caller receives null.
            if (parentProtocol.HasErrors)
                return null;

            // Runs last because DocumentRefer is read only here, after every helper that was given
            // the protocol has finished.
            FillDocumentRefer(request.Header);

            return request;
        }

        /// <inheritdoc cref="EgrnAdapter.GetStatementRequest"/>
        protected override EgrnStatement GetStatementRequest(List<string> attachments, DataSet data, long zipSize)
        {
            // Describes the zip package's contents and how it travels. The zip size decides
            // between an inline message part and a link.
            var attachment = GetAttachmentRequest(attachments, zipSize);
            // Region is resolved by matching region_code against the enum's XML values. SenderType
            // is a direct cast of the integer cell, so the stored number must equal the enum's
            // underlying value.
            var request =
                new Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.
                        EgrnStatement_v1_1_2.requestType
                {
                    Region = data.GetCellValue(0, 0, "region_code").To<string>().GetEnumValueByXmlEnumValue<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.dRegionsRF_v1_0_0.sRegionsRF?>(),
                    ExternalNumber = data.GetCellValue(0, 0, "external_num").To<Guid?>().To<string>(),
                    SenderType = (Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.senderTypes?)data.GetCellValue(0, 0, "sender_type").To<int>(),
                    Attachment = attachment
                };
            // The statement carries an ActionCode only when is_test_message is exactly 1. A null
            // cell or any other number leaves it unset, even though the header reads the same
            // action_code cell unconditionally.
            int? isTestMessage = data.GetCellValue(0, 0, "is_test_message").To<int?>();
            if (isTestMessage.HasValue && isTestMessage.Value == 1)
                request.ActionCode = data.GetCellValue(0, 0, "action_code").To<string>().GetEnumValueByXmlEnumValue<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DActionCode_v0_1.DActionCode?>();

            return new EgrnStatement
            {
                XSD = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.XSD,
                Request = request
            };
        }

        /// <inheritdoc cref="EgrnAdapter.GetRequest"/>
        protected override EgrnRequest GetRequest(List<string> statementFileList, List<string> fileList)
        {
            // Both lists are mandatory. An empty list is accepted and simply yields an empty
            // element list.
            if (statementFileList == null) throw new ArgumentNullException(nameof(statementFileList));
            if (fileList == null) throw new ArgumentNullException(nameof(fileList));

            var statementFiles = new List<TRequest_v0_12.TStatementFile>();
            var files = new List<TRequest_v0_12.TFile>();

            // Only the bare file name goes into the XML. For example, a path ending in
            // "\tmp\a.pdf" is listed as "a.pdf".
            foreach (string file in statementFileList)
            {
                string fileName = Path.GetFileName(file);
                var statementFile = new TRequest_v0_12.TStatementFile
                {
                    FileName = fileName
                };
                statementFiles.Add(statementFile);
            }

            foreach (string file in fileList)
            {
                string fileName = Path.GetFileName(file);
                var file1 = new TRequest_v0_12.TFile
                {
                    FileName = fileName
                };
                files.Add(file1);
            }

            // The fixed code string is turned into the enum member whose XML value matches it, so
            // every request built here has the same request type.
            var request = new TRequest_v0_12.TRequest
            {
                RequestType = "111300003000".GetEnumValueByXmlEnumValue<DRequestType_v0_1.DRequestType>(),
                StatementFile = statementFiles,
                File = files
            };
            return new EgrnRequest
            {
                XSD = TRequest_v0_12.XSD,
                Request = request
            };
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Lists the package contents: the request and statement XML as validated structured
        /// entries, their two signature files, and one unstructured entry per extra attachment, all
        /// marked as zipped.
        /// </summary>
        private static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.AttachmentRequestType GetAttachmentRequest(List<string> attachments, long zipSize)
        {
            var requestDescription = new Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.TValidatedStructuredAttachmentFormat
            {
                FileName = REQUEST_FILE_NAME,
                IsUnstructuredFormat = false,
                IsZippedPacket = true
            };

            var xmldescription = new Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.TValidatedStructuredAttachmentFormat
            {
                FileName = STATEMENT_FILE_NAME,
                IsUnstructuredFormat = false,
                IsZippedPacket = true,
            };

            var statement = new List<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.TValidatedStructuredAttachmentFormat>
            {
                xmldescription
            };

            // The signature files use fixed names and are flagged unstructured, unlike the XML
            // they sign, which is described as structured above.
            var descriptionStatement = new Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.TStructuredAttachmentFormat
            {
                FileName = "request.xml.sig",
                IsUnstructuredFormat = true,
                IsZippedPacket = true,
            };

            var descriptionStatementXml = new Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.TStructuredAttachmentFormat
            {
                FileName = "statement.xml.sig",
                IsUnstructuredFormat = true,
                IsZippedPacket = true,
            };

            var file = new List<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.TStructuredAttachmentFormat>()
            {
                descriptionStatement,
                descriptionStatementXml
            };

            // Attachments keep their input order and are appended after the two signature entries.
            // A duplicate path produces a duplicate entry.
            foreach (string attachment in attachments)
            {
                // Path.GetFileName returns null only for null input. In that case the entry gets
                // an empty name instead of failing.
                string attachmentName = Path.GetFileName(attachment) ?? string.Empty;

                var tAttachment = new Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.TStructuredAttachmentFormat
                {
                    FileName = attachmentName,
                    IsUnstructuredFormat = true,
                    IsZippedPacket = true
                };

                file.Add(tAttachment);
            }

            // 5242880 bytes is 5 × 1024 × 1024. A 4 000 000-byte zip is sent as a message part,
            // while a zip of exactly 5242880 bytes or more is sent as a link.
            var attachmentTransferType = zipSize < 5242880
                 ? Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.AttachmentTransferType.MessagePart
                 : Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.AttachmentTransferType.Link;

            var attachment1 = new Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2.AttachmentRequestType
            {
                Item = true,
                AttachmentTransferType = attachmentTransferType,
                Statement = statement,
                File = file,
                RequestDescription = requestDescription
            };
            return attachment1;
        }
        
        /// <summary>
        /// With an empty collection, AppliedDocument is left exactly as the header was built.
        /// Otherwise each stored value is cast to TDocument, so any value of another type throws
        /// InvalidCastException.
        /// </summary>
        private void FillDocumentRefer(TEGRNRequestHeader header)
        {
            if (DocumentRefer.Count != 0)
            {
                header.AppliedDocument = DocumentRefer.Select(pair => new TBasicSomeDocument
                {
                    Document = (TDocument_v0_1.TDocument)pair.Value,
                }).ToList();
            }
        }

        /// <summary>
        /// Builds the header from the row's cells plus two nested blocks. The service info may
        /// trigger an async document lookup, while the signature block is built synchronously.
        /// </summary>
        private async Task<TEGRNRequestHeader> GetEgrnRequestHeaderAsync(
            Tools.Protocol parentProtocol,
            Smev3OutData outData,
            DataSet data,
            CancellationToken cancellationToken)
        {
            var serviceInfo = await GetEgrnRequestServiceInfoAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            var genuinenessOfSignature = GetGenuinenessOfSignature(parentProtocol, data);

            // CreationDate is the UTC time at which the header is built, not a value read from the
            // data.
            var header = new TEGRNRequestHeader
            {
                ActionCode = data.GetCellValue(0, 0, "action_code").To<string>().GetEnumValueByXmlEnumValue<DActionCode?>(),
                StatementType = data.GetCellValue(0, 0, "statement_code").To<string>(),
                CreationDate = DateTime.UtcNow,
                ServiceInfo = serviceInfo,
                GenuinenessOfSignature = genuinenessOfSignature,
                AccessKey = data.GetCellValue(0, 0, "access_key").To<string>(),
            };
            return header;
        }

        /// <summary>
        /// Returns null in three cases: all five gos_ cells are blank, the check rejects the
        /// values, or the date is missing.
        /// </summary>
        private static TGenuinenessOfSignature? GetGenuinenessOfSignature(
            Tools.Protocol parentProtocol,
            DataSet data)
        {
            string? lastName = data.GetCellValue(0, 0, "gos_fm").To<string>();
            string? firstName = data.GetCellValue(0, 0, "gos_im").To<string>();
            string? secondName = data.GetCellValue(0, 0, "gos_ot").To<string>();
            DateTime? genuinenessDate = data.GetCellValue(0, 0, "gos_date_genuineness").To<DateTime?>();
            string? notaryInn = data.GetCellValue(0, 0, "gos_inn_notary").To<string>();

            // When every field is blank, the block is treated as absent, so the check is skipped
            // and nothing is logged for it.
            if (string.IsNullOrWhiteSpace(lastName) && string.IsNullOrWhiteSpace(firstName) && string.IsNullOrWhiteSpace(secondName)
                                                    && !genuinenessDate.HasValue && string.IsNullOrWhiteSpace(notaryInn))
                return null;

            // Проверяем
            if (!CheckGenuinenessOfSignature(
                    parentProtocol,
                    lastName,
                    firstName,
                    genuinenessDate,
                    notaryInn))
                return null;

            // DateGenuineness is non-nullable in the output type, so a missing date still yields
            // no block even if the check passed.
            if (!genuinenessDate.HasValue)
                return null;

            // The null-forgiving operators only silence the compiler; surname and first name are
            // passed on exactly as read. Patronymic and notary INN stay optional.
            var signature = new TGenuinenessOfSignature
            {
                Surname = lastName!,
                Firstname = firstName!,
                Patronymic = secondName,
                DateGenuineness = genuinenessDate.Value,
                INNNotary = notaryInn
            };
            return signature;
        }

        private async Task<TEGRNRequestServiceInfo> GetEgrnRequestServiceInfoAsync(
            Tools.Protocol parentProtocol,
            Smev3OutData outData,
            DataSet data,
            CancellationToken cancellationToken)
        {
            // Each field maps one cell one-to-one. AnswerDate remains null when its cell is empty.
            var serviceInfo = new TEGRNRequestServiceInfo
            {
                ServiceName = data.GetCellValue(0, 0, "service_name").To<string>(),
                ServiceCode = data.GetCellValue(0, 0, "service_code").To<string>(),
                RequestCause = data.GetCellValue(0, 0, "request_cause").To<string>(),
                LegalActSection = data.GetCellValue(0, 0, "legal_act_section").To<string>(),
                AnswerDate = data.GetCellValue(0, 0, "answer_date").To<DateTime?>(),
                PaymentFree = data.GetCellValue(0, 0, "payment_free").To<string>(),
                POST = data.GetCellValue(0, 0, "post").To<string>()
            };
            // The legal act is attached only when a link id is present. That id is passed to
            // GetEgrnDocAsync, which resolves it into a strict document and reports through the
            // same protocol.
            int? linkSrvInfoLegalAct = data.GetCellValue(0, 0, "link_srv_info_legal_act").To<int?>();
            if (linkSrvInfoLegalAct is not null)
                serviceInfo.LegalAct = await GetEgrnDocAsync<TStrictDocument>(parentProtocol, outData, linkSrvInfoLegalAct.Value, cancellationToken).ConfigureAwait(false);
            return serviceInfo;
        }

        #endregion
    }
}
