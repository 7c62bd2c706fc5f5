/*
 * Builds EGRN document objects for an outgoing SMEV 3 request from database rows reached through a
 * numeric link, and records the outcome in a protocol tree. GetDocumentReferAsync loads the rows
 * for a link and has CreateDocObjectAsync create the document class matching the row's document
 * type. FillEgrnDocAsync then fills only the components that type declares, with helpers for
 * attachments, notes and type-specific fields. The finished document is checked against the
 * TDocument XSD before it is wrapped in a reference. Failures are usually reported by adding text
 * to the Errors of the caller's Protocol and returning null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainModels.Smev3.ProcessingDataSource;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainObjects.GeneratedFileContent;
using Allabex.SMEV.DomainObjects.Images;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.Utils.Tools;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Commons_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Exceptions;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1.EGRNIssue;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TLegalEntity_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TOKSM_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TPerson_v0_2;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    /// <inheritdoc />
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml>
        : EgrnAdapter
        where TEgrnStatementXml : IEgrnStatementXml, new()
        where TEgrnRequestXml : IEgrnRequestXml, new()
    {
        /// <summary>
        /// Returns null when the link has no rows or the built document fails XSD validation;
        /// callers must handle a null result. On success it adds an inner protocol entry and
        /// returns a reference whose DocId is the link as text, e.g. link 42 gives DocId "42".
        /// </summary>
        private async Task<TDocumentRefer> GetDocumentReferAsync<T>(
            Protocol parentProtocol,
            Smev3OutData outData,
            int link,
            CancellationToken cancellationToken)
            where T : TDocument
        {
            var data = await GetLinkDataAsync(outData.DataSource, outData.OutcomeIdentifier, link, cancellationToken)
                .ConfigureAwait(false);

            // This emptiness check looks only at the first table of the link data, before the data
            // set for T's document type is selected by name.
            if (!data.Tables[0].Rows.Cast<DataRow>().Any())
            {
                parentProtocol.Errors.Add($"По ссылке {link} не найдены документы");
                return null;
            }

            // GetDataSetTables(typeof(T)) supplies the name under which this document kind's data
            // set is read from the link data.
            var document = await CreateDocObjectAsync<T>(
                                parentProtocol,
                                outData,
                                data[GetDataSetTables(typeof(T)).documentTypeName],
                                cancellationToken)
                            .ConfigureAwait(false);

            // Passing null makes CheckDocByXsd build a fresh validator from the TDocument_v0_1
            // schema for this call.
            var errorList = CheckDocByXsd(null, document);
            if (errorList.Count > 0)
            {
                // Every schema message is copied into the caller's protocol so all violations are
                // reported, not just the first.
                foreach (var error in errorList)
                {
                    parentProtocol.Errors.Add(error);
                }

                return default;
            }

            var documentRefer = new TDocumentRefer
            {
                DocId = link.ToString(),
                Document = document
            };

            parentProtocol.InnerProtocols.Add(new Protocol($"Документ (ИД: {link}) по запрошенной ссылке ${link} был сформирован без ошибок для документов."));
            return documentRefer;
        }

        /// <summary>
        /// A null verify is replaced with a new XmlVerify over TDocument_v0_1.XSD; the returned
        /// list holds one entry per validation error and is empty when the document conforms.
        /// </summary>
        private static List<string> CheckDocByXsd<T>(XmlVerify verify, T doc)
            where T : TDocument
        {
            verify ??= new XmlVerify(TDocument_v0_1.XSD);

            return verify.Verify(doc);
        }

        /// <summary>
        /// The concrete class comes from the XmlDocType stored in the data, not from T. The final
        /// cast therefore throws if that type is not a T.
        /// </summary>
        private async Task<T> CreateDocObjectAsync<T>(
            Protocol parentProtocol,
            Smev3OutData outData,
            DataSet data,
            CancellationToken cancellationToken)
            where T : TDocument
        {
            var docType = GetXmlType<XmlDocType>(data);

            var doc = CreateDoc(docType);

            await FillEgrnDocAsync(parentProtocol, outData, data, doc, docType, cancellationToken)
                .ConfigureAwait(false);

            return (T)doc;
        }

        /// <summary>
        /// Maps the XML document type to a CLR type through GetDocType and instantiates it
        /// reflectively via CreateInstance; the result must derive from TDocument or the cast
        /// throws.
        /// </summary>
        private static TDocument CreateDoc(XmlDocType docType)
        {
            return (TDocument)CreateInstance(GetDocType(docType));
        }

        private async Task FillEgrnDocAsync(
            Protocol parentProtocol,
            Smev3OutData outData,
            DataSet data,
            TDocument document,
            XmlDocType docType,
            CancellationToken cancellationToken)
        {
            // The link and id are read from the same cell position as every other scalar field
            // here. The link only labels the nested protocol that collects attachment errors.
            var link = data.GetCellValue(0, 0, "link").To<string>();
            Protocol docProtocol = new Protocol($"Документ (ИД: {link})");
            parentProtocol.InnerProtocols.Add(docProtocol);

            // The id is converted to a nullable Guid first and then to a string.
            document.ID = data.GetCellValue(0, 0, "id").To<Guid?>().To<string>();

            // GetFlags expands the component flags declared for this document type, so each switch
            // branch below runs only for components that type actually has.
            var components = GetDocComponents(docType).GetFlags();
            foreach (var component in components)
            {
                switch (component)
                {
                    case DocComponent.DocumentType:
                        var typeCode = data.GetCellValue(0, 0, "doc_type_code").To<string>();
                        SetDocumentType(document, DocumentCodeType.DocumentType, typeCode);
                        break;
                    case DocComponent.RepresentativeDocType:
                        var representativeTypeCode =
                            data.GetCellValue(0, 0, "representative_doc_type_code").To<string>();
                        SetDocumentType(document, DocumentCodeType.RepresentativeDocType, representativeTypeCode);
                        break;
                    case DocComponent.Name:
                        document.Name = data.GetCellValue(0, 0, "name").To<string>();
                        break;
                    case DocComponent.Number:
                        document.Number = data.GetCellValue(0, 0, "number").To<string>();
                        break;
                    case DocComponent.IssueDate:
                        document.IssueDate = data.GetCellValue(0, 0, "issue_date").To<DateTime?>();
                        break;
                    case DocComponent.Attachment:
                        // Attachment errors go to this document's own protocol, not to the parent,
                        // so they are grouped under the document id.
                        await FillAttachmentAsync(docProtocol, outData, data, document, cancellationToken)
                            .ConfigureAwait(false);
                        break;
                    case DocComponent.Notes:
                        FillNotes(data, document);
                        break;
                    case DocComponent.Series:
                    case DocComponent.Issuer:
                    case DocComponent.DurationStart:
                    case DocComponent.DurationStop:
                    case DocComponent.NotaryInfo:
                        // These shared components can belong to two unrelated document shapes; the
                        // type test picks the matching filler. A document that is neither is left
                        // unchanged for them.
                        if (document is TDecisionAuthority tDecisionAuthority)
                        {
                            FillDecisionAuthorityDocument(data, tDecisionAuthority, component);
                        }
                        else if (document is TBasicStrictDocument tBasicStrictDocument)
                        {
                            FillTBasicStrictDocument(data, tBasicStrictDocument, component);
                        }

                        break;
                    case DocComponent.RequestDocumentType:
                        // The hard casts here assume that any type declaring RequestDocumentType,
                        // OfficialPublicationSource, AccountNumber or PaymentInfo is the matching
                        // class; any other class makes the cast throw.
                        var tRequestDocument = (TRequestDocument)document;
                        FillTRequestDocument(data, tRequestDocument, component);
                        break;
                    case DocComponent.OfficialPublicationSource:
                        var tLegalAct = (TLegalAct)document;
                        FillTLegalAct(data, tLegalAct, component);
                        break;
                    case DocComponent.AccountNumber:
                        var tInterdepDocument = (TInterdepDocument)document;
                        FillTInterdepDocument(data, tInterdepDocument, component);
                        break;
                    case DocComponent.PaymentInfo:
                        var tPaymentDocument = (TPaymentDocument)document;
                        FillTPaymentDocument(data, tPaymentDocument);
                        break;
                }
            }
        }

        /// <summary>
        /// The file description is resolved first, and no attachment is set when there is no file.
        /// Even with a file, an attachment also needs either paper counts or a non-blank
        /// description.
        /// </summary>
        private async Task FillAttachmentAsync(
            Protocol parentProtocol,
            Smev3OutData outData,
            DataSet data,
            TDocument document,
            CancellationToken cancellationToken)
        {
            var tFileDesc = await GetTFileDescAsync(parentProtocol, outData, data, cancellationToken)
                .ConfigureAwait(false);

            if (tFileDesc == null)
            {
                return;
            }

            var receivedInPaper = GetReceivedInPaper(data);
            var attachmentDesc = data.GetCellValue(0, 0, "attachment_desc").To<string>();
            if (receivedInPaper == null && string.IsNullOrWhiteSpace(attachmentDesc))
            {
                return;
            }

            var attachment = new TAttachment
            {
                Desc = attachmentDesc,
                ReceivedInPaper = receivedInPaper,
                FileDesc = tFileDesc
            };

            document.Attachment = attachment;
        }

        /// <summary>
        /// Gives null only when both the original and the copy quantities are absent. Either side
        /// may be null on its own, e.g. copies recorded but no originals.
        /// </summary>
        private static TReceivedInPaper GetReceivedInPaper(DataSet data)
        {
            var original = GetQuantity(
                data,
                "original_doc_count",
                "original_page_count");

            var copy = GetQuantity(
                data,
                "copy_doc_count",
                "copy_page_count");

            if (original == null && copy == null)
            {
                return null;
            }

            return new TReceivedInPaper
            {
                Original = original,
                Copy = copy
            };
        }

        /// <summary>
        /// Each count is optional. For example, doc count 2 with no page count yields a TQuantity
        /// whose PageCount is left at its default.
        /// </summary>
        private static TQuantity GetQuantity(DataSet data, string docCountField, string pageCountField)
        {
            int? docCount = data.GetCellValue(0, 0, docCountField).To<int?>();
            int? pageCount = data.GetCellValue(0, 0, pageCountField).To<int?>();

            if (!docCount.HasValue && !pageCount.HasValue)
            {
                return null;
            }

            var tQuantity = new TQuantity();

            if (docCount.HasValue)
            {
                tQuantity.DocCount = docCount.Value;
            }

            if (pageCount.HasValue)
            {
                tQuantity.PageCount = pageCount.Value;
            }

            return tQuantity;
        }

        private async Task<TFileDesc> GetTFileDescAsync(
            Protocol parentProtocol,
            Smev3OutData outData,
            DataSet data,
            CancellationToken cancellationToken)
        {
            // Both the image lookup and the signature lookup are checked for null. The signature
            // lookup below uses the same links shifted by one.
            var imagesLinks = GetImagesLink(data).ToList();
            // GetImagesDataAsync returns null for an empty link list, which the ternary below
            // turns into "no attachment" without any protocol error.
            var imagesData = await GetImagesDataAsync(outData.DataSource, imagesLinks, cancellationToken)
                .ConfigureAwait(false);

            // A null result here covers several cases: no images, an error already logged by
            // CheckDocImagesData, or an empty lookup.
            var docImagesData = imagesData == null ? null : CheckDocImagesData(parentProtocol, imagesData);
            if (docImagesData == null)
            {
                return null;
            }

            // For image link 10 the signature is searched under link 11. The signature link is
            // derived only by this arithmetic and is not read from the data.
            var docImagesSignatureData = await GetImagesDataAsync(
                outData.DataSource,
                imagesLinks.Select(link => link + 1).ToList(),
                cancellationToken).ConfigureAwait(false);

            // Unlike the first lookup, this result is passed on without a null check of its own.
            var sigImages = CheckDocImagesData(parentProtocol, docImagesSignatureData);
            if (sigImages == null)
            {
                return null;
            }

            // Only the image paths are used: one as the document file and one as its single
            // signature.
            var tFileDesc = GetTFileDesc(docImagesData.ImagePath, sigImages.ImagePath);

            return tFileDesc;
        }

        /// <summary>
        /// Rows are grouped by their Images value, so the dictionary has one key per distinct image
        /// link found. An empty result gives an empty dictionary, while no links gives null.
        /// </summary>
        private async Task<Dictionary<int, List<ImageData>>> GetImagesDataAsync(
            DataSource dataSource,
            List<int> imagesLinks,
            CancellationToken cancellationToken)
        {
            if (imagesLinks == null || imagesLinks.Count == 0)
            {
                return null;
            }

            var groupDictionary =
                (await GetImagesDataInternalAsync(dataSource, imagesLinks, cancellationToken).ConfigureAwait(false))
                .GroupBy(
                    data => data.Images,
                    data => data).ToDictionary(
                    grouping => grouping.Key,
                    grouping => new List<ImageData>(grouping));
            return groupDictionary;
        }

        private async Task<List<ImageData>> GetImagesDataInternalAsync(
            DataSource dataSource,
            List<int> imagesLinks,
            CancellationToken cancellationToken)
        {
            // The images model is resolved per data source, so the same adapter can read images
            // from different sources.
            return await m_imagesModelProvider.ResolveModel(dataSource)
                .GetImagesDataAsync(imagesLinks, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Accepts exactly one group holding exactly one image. More than one group, or one group
        /// with several files, adds a protocol error and yields null. An empty dictionary yields
        /// null with no error.
        /// </summary>
        private static ImageData CheckDocImagesData(
            Protocol protocol,
            Dictionary<int, List<ImageData>> imagesData)
        {
            if (imagesData.Count > 1)
            {
                protocol.Errors.Add("Ошибка 1 при получении информации о файлах документа.");
                return null;
            }

            if (imagesData.Count == 1)
            {
                var imageData = imagesData.First();
                if (imageData.Value.Count == 0)
                {
                    protocol.Errors.Add("Ошибка 2 при получении информации о файлах документа.");
                }

                if (imageData.Value.Count > 1)
                {
                    protocol.Errors.Add("К документу привязано несколько файлов. Необходимо привязять только один файл.");
                    return null;
                }

                return imageData.Value[0];
            }

            return null;
        }

        /// <summary>
        /// The signature is always wrapped as a one-element list, since the schema models
        /// signatures as a collection.
        /// </summary>
        private static TFileDesc GetTFileDesc(string file, string sigFile)
        {
            var tFileDesc = new TFileDesc
            {
                File = GetTAttachmentFile(file),
                Signature = new List<TAttachmentFile> { GetTAttachmentFile(sigFile) }
            };
            return tFileDesc;
        }

        private static TAttachmentFile GetTAttachmentFile(string file)
        {
            string fileName = Path.GetFileName(file);
            var tFile = new TAttachmentFile
            {
                FileURI = @$"embedded://{fileName}",
                MD5Sum = CryptographyTools.GetMD5String(file)
            };
            return tFile;
        }

        private static void FillNotes(DataSet data, TDocument document)
        {
            // Notes come from the second table of the data set, one TNote per row with code and
            // text columns.
            var notes = data.Tables[1].Rows.Cast<DataRow>()
                .Select(row => new TNote
                {
                    Code = row["code"].To<string>(),
                    Text = row["text"].To<string>()
                })
                .ToList();

            // Notes stay unset when there are no rows, rather than being set to an empty list.
            if (notes.Count != 0)
            {
                document.Notes = notes;
            }
        }

        private static void FillTPaymentDocument(DataSet data, TPaymentDocument document)
        {
            document.SupplierBillId = data.GetCellValue(0, 0, "supplier_bill_id").To<string>();
            // The amount is converted to a non-nullable long, unlike most other fields here, which
            // stay nullable strings.
            document.Amount = data.GetCellValue(0, 0, "amount").To<long>();
            document.OKTMO = data.GetCellValue(0, 0, "oktmo").To<string>();
            document.BIC = data.GetCellValue(0, 0, "bic").To<string>();
            document.BankName = data.GetCellValue(0, 0, "bank_name").To<string>();
            document.SettlementAccount = data.GetCellValue(0, 0, "settlement_account").To<string>();
            document.PayerFullName = data.GetCellValue(0, 0, "payer_full_name").To<string>();

            var offline = data.GetCellValue(0, 0, "offline_uin").To<bool?>();
            // The offline block is built only when offline_uin is explicitly true. Null or false
            // leaves Offline unset and does not read the offline payer columns.
            if (offline.HasValue && offline.Value)
            {
                var payerIdType = data.GetCellValue(0, 0, "offline_payer_id_type").To<int>();
                
                document.Offline = new TOffline
                {
                    PayerIdentifier = data.GetCellValue(0, 0, "offline_payer_id").To<string>(),
                    PayerIdentifierType = GetPayerIdentifierType(payerIdType)
                };
            }

            // IDPayers is assigned unconditionally but may be null, see GetIdPayers.
            document.IDPayers = GetIdPayers(data);
        }

        private static List<string> GetIdPayers(DataSet data)
        {
            // Payer ids come from the third table; blank or whitespace values are dropped before
            // counting.
            List<string> idPayers = data.Tables[2].Rows.Cast<DataRow>()
                .Select(row => row["payer_id"].To<string>())
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .ToList();

            if (idPayers.Count != 0)
            {
                return idPayers;
            }

            return null;
        }
        
        /// <summary>
        /// Code 1 maps to INN and 2 to KPP. Any other stored code throws a plain Exception, which
        /// aborts filling this document.
        /// </summary>
        private static PayerIdentifierType GetPayerIdentifierType(int value)
        {
            return value switch
            {
                1 => PayerIdentifierType.INN,
                2 => PayerIdentifierType.KPP,
                _ => throw new Exception(),
            };
        }

        private static void FillTInterdepDocument(
            DataSet data,
            TInterdepDocument document,
            DocComponent component)
        {
            // Only AccountNumber is handled; any other component passed here leaves the document
            // unchanged.
            switch (component)
            {
                case DocComponent.AccountNumber:
                    document.AccountNumber = data.GetCellValue(0, 0, "account_number").To<string>();
                    break;
            }
        }
    }
}
