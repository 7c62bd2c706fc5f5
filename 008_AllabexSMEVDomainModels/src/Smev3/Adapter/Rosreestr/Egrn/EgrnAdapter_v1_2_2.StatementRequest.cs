/*
 * Builds the outgoing objects that the EGRN adapter sends for schema version 1.2.2: a statement
 * that describes the zipped package and its attachments, a request that lists the statement and
 * other files by name, and the full EGRN request with header, declarant, details, delivery and
 * agreements. Every scalar value is read from row 0 of table 0 of the supplied DataSet by column
 * name. The full request path first clears the shared DocumentRefer collection, awaits each part
 * in turn, and returns null if the protocol has picked up errors. Otherwise it copies the
 * collected documents into the header before returning.
 */
using System.Data;

using Allabex.Core.DomainModels.Abstract;
using Allabex.SMEV.DomainModels.Images;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainObjects.Smev3.Rosreestr.Egrn;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Base;
using Allabex.SMEV.XML.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons.DRegionsRF_v1_0_0;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DActionCode_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DRequestType_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.RequestEGRN_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TRequest_v026;
using Allabex.SMEV.XML.Extensions;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{

    public partial class EgrnAdapter_v1_2_2 : EgrnAdapter
    {
        public EgrnAdapter_v1_2_2(Smev3AdapterDeps deps, ModelProvider<ImagesModel> imagesModelProvider, ImagesTools imagesTools) : base(deps, imagesModelProvider, imagesTools)
        {
        }

        /// <summary>
        /// Combines the attachment description with identity fields taken from the first data row.
        /// ExternalNumber is read as a nullable Guid before being turned into a string. SenderType
        /// is a plain int cast to the enum, so an out-of-range number is not rejected here.
        /// </summary>
        protected override EgrnStatement GetStatementRequest(List<string> attachments, DataSet data, long zipSize)
        {
           
            var attachmentRequest = GetAttachmentRequest(attachments, zipSize);
            var requestType = new EgrnStatement_v1_2_2.requestType
            {
                Region = data.GetCellValue(0, 0, "region_code").To<string>().GetEnumValueByXmlEnumValue<dRegionsRF?>(),
                ExternalNumber = data.GetCellValue(0, 0, "external_num").To<Guid?>().To<string>(),
                SenderType = (EgrnStatement_v1_2_2.senderTypes)data.GetCellValue(0, 0, "sender_type").To<int>(),
                Attachment = attachmentRequest,
            };

            var isTestMessage = data.GetCellValue(0, 0, "is_test_message").To<int?>();
            // ActionCode is set only when is_test_message equals 1. A null or any other value
            // leaves it unset. It uses the Commons action-code enum, not the dictionary enum used
            // in the request header.
            if (isTestMessage == 1)
            {
                requestType.ActionCode = data.GetCellValue(0, 0, "action_code").To<string>().GetEnumValueByXmlEnumValue<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons.DActionCode_v1_0_0.DActionCode?>();
            }

            return new EgrnStatement
            {
                XSD = EgrnStatement_v1_2_2.XSD,
                Request = requestType,
            };
        }

        /// <summary>
        /// Describes the package contents. The request description and the statement entry are
        /// structured files, while the two signature files and every caller attachment are
        /// unstructured; all entries are marked as zipped. The File list always starts with the two
        /// .sig entries, followed by one entry per attachment in input order.
        /// </summary>
        private static EgrnStatement_v1_2_2.AttachmentRequestType GetAttachmentRequest(List<string> attachments, long zipSize)
        {
            var requestDescription = new EgrnStatement_v1_2_2.TValidatedStructuredAttachmentFormat
            {
                FileName = REQUEST_FILE_NAME,
                IsUnstructuredFormat = false,
                IsZippedPacket = true,
            };

            var statementRequest = new EgrnStatement_v1_2_2.TValidatedStructuredAttachmentFormat
            {
                FileName = STATEMENT_FILE_NAME,
                IsUnstructuredFormat = false,
                IsZippedPacket = true,
            };

            var statementRequests = new List<EgrnStatement_v1_2_2.TValidatedStructuredAttachmentFormat>() { statementRequest };

            var signedRequestDescription = new EgrnStatement_v1_2_2.TStructuredAttachmentFormat
            {
                FileName = "request.xml.sig",
                IsUnstructuredFormat = true,
                IsZippedPacket = true,
            };

            var signedStatementRequest = new EgrnStatement_v1_2_2.TStructuredAttachmentFormat
            {
                FileName = "statement.xml.sig",
                IsUnstructuredFormat = true,
                IsZippedPacket = true,
            };

            var files = new List<EgrnStatement_v1_2_2.TStructuredAttachmentFormat>() { signedRequestDescription, signedStatementRequest };
            foreach (var attachment in attachments)
            {
                // Only the file name without its directory is sent. Path.GetFileName returns null
                // only for a null path, which becomes an empty name here.
                var name = Path.GetFileName(attachment) ?? string.Empty;
                var file = new EgrnStatement_v1_2_2.TStructuredAttachmentFormat
                {
                    FileName = name,
                    IsUnstructuredFormat = true,
                    IsZippedPacket = true,
                };

                files.Add(file);
            }

            // The threshold is 5 × 1024 × 1024 bytes. For example, a zipSize of 5242879 gives
            // Single, while 5242880 or more gives Section.
            var attachmentTransferType = zipSize < 5242880L
                                        ? EgrnStatement_v1_2_2.AttachmentTransferType.Single
                                        : EgrnStatement_v1_2_2.AttachmentTransferType.Section;

            var attachmentRequest = new EgrnStatement_v1_2_2.AttachmentRequestType
            {
                Item = true,
                AttachmentTransferType = attachmentTransferType,
                Statement = statementRequests,
                File = files,
                RequestDescription = requestDescription,
            };

            return attachmentRequest;
        }

        /// <summary>
        /// Builds the request that names every statement file and every other file by its bare file
        /// name, keeping the input order. Null lists throw ArgumentNullException; empty lists
        /// produce empty StatementFile and File lists.
        /// </summary>
        protected override EgrnRequest GetRequest(List<string> statementFileList, List<string> fileList)
        {
            if (statementFileList == null) throw new ArgumentNullException(nameof(statementFileList));
            if (fileList == null) throw new ArgumentNullException(nameof(fileList));

            var statementFiles = new List<TStatementFile>();
            var files = new List<TFile>();
            foreach (var text in statementFileList)
            {
                var fileName = Path.GetFileName(text);
                var statementFile = new TStatementFile { FileName = fileName };
                statementFiles.Add(statementFile);
            }

            foreach (var text in fileList)
            {
                var fileName = Path.GetFileName(text);
                var file = new TFile { FileName = fileName };
                files.Add(file);
            }

            var request = new TRequest
            {
                RequestType = "111300003000".GetEnumValueByXmlEnumValue<DRequestType>(),
                StatementFile = statementFiles,
                File = files,
            };

            return new EgrnRequest
            {
                XSD = TRequest_v026.XSD,
                Request = request,
            };

        }

        #region --> EGRN REQUEST EGRN
        /// <summary>
        /// Supplies the schema this version uses for the full EGRN request.
        /// </summary>
        protected override string REQUEST_EGRN_XSD => RequestEGRN_v026.XSD;

        /// <summary>
        /// Assembles the full EGRN request from outData.Data. The header, declarant, details and
        /// delivery details are awaited one after another, each receiving the same protocol so that
        /// it can record errors.
        /// </summary>
        protected override async Task<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequestEGRN.IEGRNRequest?> GetEgrnRequestEGRNAsync(Protocol parentProtocol,
                                 Smev3OutData outData, CancellationToken cancellationToken)
        {
            // Clearing first keeps documents gathered during an earlier call from being attached
            // to this request's header.
            DocumentRefer.Clear();

            var header = await GetEgrnRequestHeaderAsync(parentProtocol, outData, outData.Data, cancellationToken).ConfigureAwait(false);
            var declarant = await GetEgrnRequestDeclarantAsync<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TSubject_v026.TEGRNRequestDeclarant>(parentProtocol, outData, outData.Data, cancellationToken).ConfigureAwait(false);
          
            var requestDetails = await GetEgrnRequestDetailsAsync(parentProtocol, outData, outData.Data, cancellationToken).ConfigureAwait(false);
            var deliveryDetails = await GetEgrnRequestDeliveryDetailsAsync(parentProtocol, outData, outData.Data, cancellationToken).ConfigureAwait(false);
            var statementAgreements = GetEgrnRequestAgreements<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TStatementCommons_v026.TEGRNRequestAgreements, Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DAgreements_v026.DPersDataAgreements, Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DAgreements_v026.DActualDataAgreements, Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DAgreements_v026.DQualityOfServiceAgreements>(outData.Data);
            var request = new TEGRNRequest
            {
                ID = outData.Data.GetCellValue(0, 0, "id").To<Guid?>().To<string>(),
                Header = header,
                Declarant = declarant,
                RequestDetails = requestDetails,
                DeliveryDetails = deliveryDetails,
                StatementAgreements = statementAgreements,
            };
            // Errors recorded by any of the build steps above, including the signature check,
            // discard the whole request, and null is returned instead of a partial one.
            if (parentProtocol.HasErrors) return null;

            // Runs only after every part has been built, so it sees all documents that were added
            // to DocumentRefer during this call.
            FillDocumentRefer(request.Header);

            return request;
        }

        /// <summary>
        /// When DocumentRefer is empty, AppliedDocument is left untouched. Otherwise each stored
        /// value is wrapped in its own TBasicSomeDocument, following the collection's enumeration
        /// order. A stored value that is not a TDocument makes the cast throw InvalidCastException.
        /// </summary>
        private void FillDocumentRefer(TStatementCommons_v026.TEGRNRequestHeader header)
        {
            if (DocumentRefer.Count > 0)
            {
                var customDocuments = DocumentRefer.Select(pair =>
                {
                    var customDocument = new TDocument_v026.TBasicSomeDocument
                    {
                        Document = (TDocument_v026.TDocument)pair.Value
                    };
                    return customDocument;
                }).ToList();
                header.AppliedDocument = customDocuments;
            }
        }

        /// <summary>
        /// Service info is awaited before the signature block is read. CreationDate is taken from
        /// the UTC clock at build time, not from the data.
        /// </summary>
        private async Task<TStatementCommons_v026.TEGRNRequestHeader> GetEgrnRequestHeaderAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var serviceInfo = await GetEgrnRequestServiceInfoAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            var genuinenessOfSignature = GetGenuinenessOfSignature(parentProtocol, data);
            var header = new TStatementCommons_v026.TEGRNRequestHeader
            {
                ActionCode = data.GetCellValue(0, 0, "action_code").To<string>().GetEnumValueByXmlEnumValue<DActionCode?>(),
                StatementType =  data.GetCellValue(0, 0, "statement_code").To<string>(),
                CreationDate = DateTime.UtcNow,
                ServiceInfo = serviceInfo,
                Item = genuinenessOfSignature,
                AccessKey = data.GetCellValue(0, 0, "access_key").To<string>(),
            };
            return header;
        }

        /// <summary>
        /// Returns null in three cases: all five gos_ columns are blank,
        /// CheckGenuinenessOfSignature reports false, or the date is missing. The patronymic is not
        /// passed to the check, so it may be blank in a returned object.
        /// </summary>
        private static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TStatementCommons_v026.TGenuinenessOfSignature? GetGenuinenessOfSignature(Protocol parentProtocol, DataSet data)
        {
            var fm = data.GetCellValue(0, 0, "gos_fm").To<string>();
            var im = data.GetCellValue(0, 0, "gos_im").To<string>();
            var ot = data.GetCellValue(0, 0, "gos_ot").To<string>();
            var dateGenuineness = data.GetCellValue(0, 0, "gos_date_genuineness").To<DateTime?>();
            var innNotary = data.GetCellValue(0, 0, "gos_inn_notary").To<string>();
            // A row with no signature data at all skips the check entirely, so nothing is reported
            // to the protocol for it.
            if (string.IsNullOrWhiteSpace(fm) && string.IsNullOrWhiteSpace(im) && string.IsNullOrWhiteSpace(ot)
                && dateGenuineness == null && string.IsNullOrWhiteSpace(innNotary))
            {
                return null;
            }
            else if (CheckGenuinenessOfSignature(parentProtocol, fm, im, dateGenuineness, innNotary) == false)
            {
                return null;
            }
            else if (dateGenuineness == null)
            {
                return null;
            }
            var genuinenessOfSignature = new Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TStatementCommons_v026.TGenuinenessOfSignature
            {
                Surname = fm,
                Firstname = im,
                Patronymic = ot,
                DateGenuineness = dateGenuineness.Value,
                INNNotary = innNotary,
            };
            return genuinenessOfSignature;
        }

        /// <summary>
        /// Copies service columns from the first row as they are. The legal act document is fetched
        /// only when link_srv_info_legal_act holds a number; that number is passed as the document
        /// reference to GetEgrnDocAsync.
        /// </summary>
        private async Task<TStatementCommons_v026.TEGRNRequestServiceInfo?> GetEgrnRequestServiceInfoAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var serviceInfo = new TStatementCommons_v026.TEGRNRequestServiceInfo
            {
                ServiceName = data.GetCellValue(0, 0, "service_name").To<string>(),
                ServiceCode = data.GetCellValue(0, 0, "service_code").To<string>(),
                RequestCause = data.GetCellValue(0, 0, "request_cause").To<string>(),
                LegalActSection = data.GetCellValue(0, 0, "legal_act_section").To<string>(),
                AnswerDate = data.GetCellValue(0, 0, "answer_date").To<DateTime?>(),
                PaymentFree = data.GetCellValue(0, 0, "payment_free").To<string>(),
                POST = data.GetCellValue(0, 0, "post").To<string>(),
            };

            var linkSrvInfoLegalAct = data.GetCellValue(0, 0, "link_srv_info_legal_act").To<int?>();
            // A null link leaves LegalAct unset and makes no document lookup.
            if (linkSrvInfoLegalAct != null)
            {
                var legalAct = await GetEgrnDocAsync<TDocument_v026.TStrictDocument>(parentProtocol, outData, linkSrvInfoLegalAct.Value, cancellationToken).ConfigureAwait(false);
                serviceInfo.LegalAct = legalAct;
            }
            return serviceInfo;
        }
        #endregion
    }
}
