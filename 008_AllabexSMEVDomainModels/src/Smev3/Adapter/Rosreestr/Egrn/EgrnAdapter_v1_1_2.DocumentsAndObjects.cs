/*
 * Fills the EGRN v1.1.2 document and object XML models from DataSet query results.
 * FillEgrnDocAsync walks a caller-supplied list of document components. Most values come from row
 * 0 of table 0, and payer ids come from table 2. Parts that belong to a document subtype go to
 * small Fill helpers, which cast the document to its concrete type. For objects, the public
 * override casts to TBasicObject and fills the fixed fields before the optional components. The
 * two dictionaries map each XmlObjectType to this schema version's object and cadastral-number
 * classes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainObjects.Sections.Requestsections.Smev3OutData.Inner;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Data;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.Common;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Commons_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnObject;
using Allabex.SMEV.XML.Extensions;
using Attachment = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1.TAttachment;
using TDocument = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1.TDocument;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public partial class EgrnAdapter_v1_1_2 : EgrnAdapter
    {
        /// <summary>
        /// Components are applied in the order the caller lists them. The document's runtime type
        /// must fit the components asked for: the subtype-only components use direct casts and
        /// throw InvalidCastException on any other document type.
        /// </summary>
        private async Task FillEgrnDocAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, TDocument document, IEnumerable<DocComponent> docComponents, CancellationToken cancellationToken)
        {
            // The link value is used only in the title of the child Protocol, which is nested
            // under the parent and passed on to attachment retrieval.
            var linkDoc = data.GetCellValue(0, 0, "link").To<string>();
            var protocol = new Protocol($"Документ (ИД: {linkDoc})");
            parentProtocol.InnerProtocols.Add(protocol);

            // The document id is read as a nullable Guid before it becomes a string. The object id
            // in FillEgrnObjectAsync uses a non-nullable Guid instead.
            document.ID = data.GetCellValue(0, 0, "id").To<Guid?>().To<string>();

            foreach (var component in docComponents)
            {
                switch (component)
                {
                    // DocumentType and RepresentativeDocType both append to the same DocumentTypes
                    // list and differ only in DocumentCodeType. A blank code adds nothing.
                    case DocComponent.DocumentType:
                        var docTypeCode = data.GetCellValue(0, 0, "doc_type_code").To<string>();
                        SetDocumentType(document, DocumentCodeType.DocumentCode, docTypeCode);
                        break;
                    case DocComponent.RepresentativeDocType:
                        var representativeDocTypeCode = data.GetCellValue(0, 0, "representative_doc_type_code").To<string>();
                        SetDocumentType(document, DocumentCodeType.RepresentativeDocumentCode, representativeDocTypeCode);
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
                        // This is the only awaited step in the document path. The child protocol
                        // is passed, so attachment details are recorded under this document's
                        // entry.
                        var attachment = await GetAttachmentAsync<Attachment, TFileDesc, TAttachmentFile, TReceivedInPaper, TQuantity>(protocol, outData, data, cancellationToken).ConfigureAwait(false);
                        document.Attachment = attachment;
                        break;
                    case DocComponent.Notes:
                        var notes = GetDocNotes<TNote>(data);
                        document.Notes = notes;
                        break;
                    // These five components are shared by two subtypes and dispatched by runtime
                    // type. The first matching case wins. A document that is neither type leaves
                    // them unset with no error.
                    case DocComponent.Series:
                    case DocComponent.Issuer:
                    case DocComponent.DurationStart:
                    case DocComponent.DurationStop:
                    case DocComponent.NotaryInfo:
                        switch (document)
                        {
                            // A TDecisionAuthority only takes Series and Issuer. DurationStart,
                            // DurationStop and NotaryInfo are ignored for it.
                            case TDecisionAuthority decisionAuthority:
                                FillDecisionAuthorityDocument(data, decisionAuthority, component);
                                break;
                            case TBasicStrictDocument basicStrictDocument:
                                FillTBasicStrictDocument(data, basicStrictDocument, component);
                                break;
                        }
                        break;
                    case DocComponent.RequestDocumentType:
                        // This is a direct cast, so asking for RequestDocumentType on a document
                        // that is not a TRequestDocument throws InvalidCastException.
                        var requestDocument = (TRequestDocument)document;
                        FillTRequestDocument(data, requestDocument, component);
                        break;
                    case DocComponent.OfficialPublicationSource:
                        var legalAct = (TLegalAct)document;
                        FillTLegalAct(data, legalAct, component);
                        break;
                    case DocComponent.AccountNumber:
                        var interdepDocument = (TInterdepDocument)document;
                        FillTInterdepDocument(data, interdepDocument, component);
                        break;
                    case DocComponent.PaymentInfo:
                        // PaymentInfo fills every payment field in one call, so the helper takes
                        // no component argument.
                        var paymentDocument = (TPaymentDocument)document;
                        FillTPaymentDocument(data, paymentDocument);
                        break;
                }
            }
        }

        private static void FillTPaymentDocument(DataSet data, TPaymentDocument document)
        {
            document.SupplierBillId = data.GetCellValue(0, 0, "supplier_bill_id").To<string>();
            // Amount is converted to a non-nullable long.
            document.Amount = data.GetCellValue(0, 0, "amount").To<long>();
            document.OKTMO = data.GetCellValue(0, 0, "oktmo").To<string>();
            document.BIC = data.GetCellValue(0, 0, "bic").To<string>();
            document.BankName = data.GetCellValue(0, 0, "bank_name").To<string>();
            document.SettlementAccount = data.GetCellValue(0, 0, "settlement_account").To<string>();
            document.PayerFullName = data.GetCellValue(0, 0, "payer_full_name").To<string>();

            // The Offline block is built only when the flag is exactly true. A null or false flag
            // leaves Offline unset, and the offline payer columns are then not read.
            var offlineUin = data.GetCellValue(0, 0, "offline_uin").To<bool?>();
            if (offlineUin == true)
            {
                // This integer code is mapped by GetPayerIdentifierType, so any code other than 1
                // or 2 throws.
                var offlinePayerIdType = data.GetCellValue(0, 0, "offline_payer_id_type").To<int>();
                document.Offline = new TOffline
                {
                    PayerIdentifier = data.GetCellValue(0, 0, "offline_payer_id").To<string>(),
                    PayerIdentifierType = GetPayerIdentifierType(offlinePayerIdType)
                };
            }

            document.IDPayers = GetIdPayers(data);
        }

        private static List<string> GetIdPayers(DataSet data)
        {
            // Payer ids come from every row of the third table (index 2), not from table 0. Blank
            // or whitespace ids are dropped. For example, rows "A", " ", "B" give ["A", "B"].
            var payerIds = data.Tables[2].Rows.Cast<DataRow>().Select(row => row["payer_id"].To<string>()).Where(s=> !string.IsNullOrWhiteSpace(s)).ToList();

            // An empty result becomes null rather than an empty list, so IDPayers stays unset when
            // no row has a usable id.
            return payerIds.Count == 0 ? null : payerIds;
        }

        /// <summary>
        /// The mapping is 1 to INN and 2 to NameTIN. Any other value, such as 0 or 3, throws
        /// UnexpectedValueException carrying the value.
        /// </summary>
        private static PayerIdentifierType GetPayerIdentifierType(int value)
        {
            switch (value)
            {
                case 1: return PayerIdentifierType.INN;
                case 2: return PayerIdentifierType.NameTIN;
            }

            throw new UnexpectedValueException(value);
        }

        /// <summary>
        /// Only AccountNumber is handled. Any other component passed here is ignored.
        /// </summary>
        private static void FillTInterdepDocument(DataSet data, TInterdepDocument document, DocComponent component)
        {
            switch (component)
            {
                case DocComponent.AccountNumber:
                    document.AccountNumber = data.GetCellValue(0, 0, "account_number").To<string>();
                    break;
            }
        }

        /// <summary>
        /// Only OfficialPublicationSource is handled. Other components fall through without effect.
        /// </summary>
        private static void FillTLegalAct(DataSet data, TLegalAct document, DocComponent component)
        {
            switch (component)
            {
                case DocComponent.OfficialPublicationSource:
                    document.OfficialPublicationSource = data.GetCellValue(0, 0, "official_publication_source").To<string>();
                    break;
            }
        }

        private static void FillTRequestDocument(DataSet data, TRequestDocument document, DocComponent component)
        {
            switch (component)
            {
                case DocComponent.RequestDocumentType:
                    var code = data.GetCellValue(0, 0, "request_doc_type_code").To<string>();
                    // The database code is matched against the XML enum value of DRequestDocument,
                    // not against the C# member name.
                    document.RequestDocumentType = code.GetEnumValueByXmlEnumValue<DRequestDocument_v0_1.DRequestDocument>();
                    break;
            }
        }

        private static void FillDecisionAuthorityDocument(DataSet data, TDecisionAuthority document, DocComponent component)
        {
            switch (component)
            {
                case DocComponent.Series:
                    document.Series = data.GetCellValue(0, 0, "series").To<string>();
                    break;
                case DocComponent.Issuer:
                    document.Issuer = GetIssuerInfo<TIssuerInfo>(data);
                    break;
            }
        }

        /// <summary>
        /// Series and Issuer are read from the same columns and built by the same helper as in
        /// FillDecisionAuthorityDocument. This type also accepts the durations and notary info.
        /// </summary>
        private static void FillTBasicStrictDocument(DataSet data, TBasicStrictDocument document, DocComponent component)
        {
            switch (component)
            {
                case DocComponent.Series:
                    document.Series = data.GetCellValue(0, 0, "series").To<string>();
                    break;
                case DocComponent.Issuer:
                    document.Issuer = GetIssuerInfo<TIssuerInfo>(data);
                    break;
                case DocComponent.DurationStart:
                    document.DurationStart = data.GetCellValue(0, 0, "duration_start").To<DateTime?>();
                    break;
                case DocComponent.DurationStop:
                    document.DurationStop = data.GetCellValue(0, 0, "duration_stop").To<DateTime?>();
                    break;
                case DocComponent.NotaryInfo:
                    document.NotaryInfo = GetNotaryInfo(data);
                    break;
            }
        }

        /// <summary>
        /// A notary block with all three parts blank is treated as missing.
        /// </summary>
        private static TNotaryInfo GetNotaryInfo(DataSet data)
        {
            var register = data.GetCellValue(0, 0, "notary_register").To<string>();
            var registryNumber = data.GetCellValue(0, 0, "notary_registry_number").To<string>();
            var dateOfCertification = data.GetCellValue(0, 0, "notary_date_of_certification").To<DateTime?>();
            // The method returns null only when the register and registry number are both blank
            // and the date is null. If any one is present, the object is built with the others
            // left as read.
            if (string.IsNullOrWhiteSpace(register) && string.IsNullOrWhiteSpace(registryNumber) && dateOfCertification == null) return null;

            return new TNotaryInfo
            {
                Register = register,
                RegistryNumber = registryNumber,
                DateOfCertification = dateOfCertification
            };
        }

        /// <summary>
        /// A blank code returns before any list is created, so DocumentTypes stays null when no
        /// usable code exists.
        /// </summary>
        private static void SetDocumentType(TDocument document, DocumentCodeType documentCodeType, string documentCodeValue)
        {
            if (string.IsNullOrWhiteSpace(documentCodeValue)) return;
            // The code is mapped through the XML enum value into a nullable DDocument.
            var documentCode = documentCodeValue.GetEnumValueByXmlEnumValue<DDocument_v0_1.DDocument?>();
            var documentType = new DocumentTypes
            {
                DocumentCodeType = documentCodeType,
                DocumentCode = documentCode
            };
            // The list is created lazily. The first type added creates it, and a second, such as
            // the representative code, is appended to the same list.
            document.DocumentTypes ??= new List<DocumentTypes>();
            document.DocumentTypes.Add(documentType);
        }

        protected override string OBJECT_XSD => TObject_v0_1.XSD;
        /// <summary>
        /// Five object kinds map to their v1.1.2 classes, and each kind appears once.
        /// Dictionary.Add would throw on a duplicate key.
        /// </summary>
        protected override Dictionary<XmlObjectType, Type> GetObjectTypesDict()
        {
            var dict = new Dictionary<XmlObjectType, Type>();
            dict.Add(XmlObjectType.BasicObject, typeof(TBasicObject));
            dict.Add(XmlObjectType.EGRNRequestObject, typeof(TEGRNRequestObject));
            dict.Add(XmlObjectType.InterdepObject, typeof(TInterdepObject));
            dict.Add(XmlObjectType.Object, typeof(TObject));
            dict.Add(XmlObjectType.PikObject, typeof(TPikObject));
            return dict;
        }
        /// <summary>
        /// The override narrows the shared IBasicObject to this version's TBasicObject. Any other
        /// implementation throws InvalidCastException. The call below binds to the private overload
        /// because TBasicObject is the more specific parameter type.
        /// </summary>
        protected override async Task FillEgrnObjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, IBasicObject basicObject, XmlObjectType objectType, IEnumerable<ObjectComponent> components, CancellationToken cancellationToken)
        {
            var basicObject2 = (TBasicObject)basicObject;
            await FillEgrnObjectAsync(parentProtocol, outData, data, basicObject2, objectType, components, cancellationToken).ConfigureAwait(false);
        }
        private async Task FillEgrnObjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, TBasicObject basicObject, XmlObjectType objectType, IEnumerable<ObjectComponent> components, CancellationToken cancellationToken)
        {
            // The id, type code, cadastral number and notes are filled on every call, whatever the
            // component list holds.
            basicObject.ID = data.GetCellValue(0, 0, "id").To<Guid>().To<string>();
            basicObject.ObjectTypeCode = data.GetCellValue(0, 0, "object_type_code").To<string>();
            // The cadastral number helper receives the object type, so it can choose the class
            // listed in GetCadastralNumberTypesDict for that kind.
            basicObject.CadastralNumber = GetCadastralNumber<TCadastralNumberBase, CadastralNumberType>(parentProtocol, objectType, data);
            basicObject.Notes = await GetObjectNotesAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            // Only CustomTypeDesc, Address and PhysicalProperties are optional here. Any other
            // ObjectComponent in the list is ignored.
            foreach (var component in components)
            {
                switch (component)
                {
                    case ObjectComponent.CustomTypeDesc:
                        basicObject.CustomTypeDesc = data.GetCellValue(0, 0, "custom_type_desc").To<string>();
                        break;
                    case ObjectComponent.Address:
                        basicObject.Address = await GetObjectAddressAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                        break;
                    case ObjectComponent.PhysicalProperties:
                        basicObject.PhysicalProperties = GetPhysicalProperties(data);
                        break;
                }
            }
        }
        /// <summary>
        /// InterdepObject and Object share TCadastralNumber. BasicObject and PikObject share
        /// TCadastralNumberBase. EGRNRequestObject alone uses TRequestCadastralNumber.
        /// </summary>
        protected override Dictionary<XmlObjectType, Type> GetCadastralNumberTypesDict()
        {
            var dict = new Dictionary<XmlObjectType, Type>();
            dict.Add(XmlObjectType.BasicObject, typeof(TCadastralNumberBase));
            dict.Add(XmlObjectType.EGRNRequestObject, typeof(TRequestCadastralNumber));
            dict.Add(XmlObjectType.InterdepObject, typeof(TCadastralNumber));
            dict.Add(XmlObjectType.Object, typeof(TCadastralNumber));
            dict.Add(XmlObjectType.PikObject, typeof(TCadastralNumberBase));
            return dict;
        }
        private TObjectPhysicalProperties GetPhysicalProperties(DataSet data)
        {
            // The generic helper is given this version's physical property classes and the
            // DUnitType dictionary enum.
            return GetPhysicalProperties<TObjectPhysicalProperties, TPhysicalValue, DUnitType_v0_1.DUnitType, TPhysicalValueType>(data);
        }
    }
}
