/*
 * Fills EGRN v1.2.2 XML model objects (documents, organizations, region and country codes, contact
 * details) from query results held in a DataSet. Almost every value is read from row 0 of table 0
 * by column name; only the list of previous organization names comes from table 1. Component enums
 * passed by the caller decide which single field each call fills. Linked documents and addresses
 * are loaded by integer link through GetEgrnDocAsync or GetEgrnAddressAsync and passed to the XSD
 * check before they are attached. GetDocTypesDict and DOCUMENT_XSD supply the v1.2.2 document
 * classes and schema to the base EgrnAdapter.
 */
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TSubject_v026;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons_v026;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public partial class EgrnAdapter_v1_2_2 : EgrnAdapter
    {
        /// <summary>
        /// Reads region_code from the first row of the first table. A null, empty or whitespace
        /// code leaves SubjectCode as it was. Any other code is turned into a nullable dRegionsRF
        /// value by matching its XML enum value.
        /// </summary>
        private static void FillTRFSubject(TSubject_v026.TRFSubject rfSubject, DataSet data)
        {
            var regionCode = data.GetCellValue(0, 0, "region_code").To<string>();
            if(!string.IsNullOrWhiteSpace(regionCode))
            {
                rfSubject.SubjectCode = regionCode.GetEnumValueByXmlEnumValue<DRegionsRF_v026.dRegionsRF?>();
            }
        }

        /// <summary>
        /// Same pattern as FillTRFSubject: country_code is matched to a nullable DCountry value by
        /// its XML enum value, and a blank code leaves CountryCode untouched.
        /// </summary>
        private static void FillTCountry(TSubject_v026.TCountry country, DataSet data)
        {
            var countryCode = data.GetCellValue(0, 0, "country_code").To<string>();
            if (!string.IsNullOrWhiteSpace(countryCode))
            {
                country.CountryCode = countryCode.GetEnumValueByXmlEnumValue<DCountry_v026.DCountry?>();
            }
        }

        /// <summary>
        /// Sets exactly one organization field per call, chosen by component, so the caller invokes
        /// it once per requested component. A null organization, or a component with no case here,
        /// returns without changing anything.
        /// </summary>
        private async Task FillTBasicOrganizationAsync(Protocol parentProtocol, Smev3OutData outData, TSubject_v026.TBasicOrganization organization, DataSet data, SubjectComponent component, CancellationToken cancellationToken)
        {
            if (organization == null)
                return;

            switch (component)
            {
                case SubjectComponent.Name:
                    organization.Name = data.GetCellValue(0, 0, "name").To<string>();
                    break;
                case SubjectComponent.Kpp:
                    organization.KPP = data.GetCellValue(0, 0, "kpp").To<string>();
                    break;
                case SubjectComponent.OrgParams:
                    organization.NativeForeignParams = GetOrgParams(data);
                    break;
                case SubjectComponent.OrgRegDoc:
                    // The loader may assign null here when no registration document is linked,
                    // which clears any earlier value.
                    organization.RegDocument = await GetOrgRegDocument(parentProtocol, outData, data, cancellationToken)
                        .ConfigureAwait(false);
                    break;
                case SubjectComponent.OrgAdr:
                    organization.Address = await GetOrgAdrAsync(parentProtocol, outData, data, cancellationToken)
                        .ConfigureAwait(false);
                    break;
                case SubjectComponent.OrgPreviousData:
                    organization.PreviousData = GetOrgPreviousData(data);
                    break;
            }
        }

        /// <summary>
        /// Returns null when link_org_reg_doc is empty. Otherwise it loads the linked document as a
        /// v1.2.2 TDocument, runs CheckDocByXsd on it, and only then returns it.
        /// </summary>
        private async Task<TDocument_v026.TDocument> GetOrgRegDocument(Protocol parentProtocol,
            Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var linkOrgRegDoc = data.GetCellValue(0, 0, "link_org_reg_doc").To<int?>();
            if (linkOrgRegDoc == null) return null;

            var document = await GetEgrnDocAsync<TDocument_v026.TDocument>(parentProtocol, outData, linkOrgRegDoc.Value, cancellationToken)
                .ConfigureAwait(false);
            CheckDocByXsd(document);

            return document;
        }

        /// <summary>
        /// Mirrors GetOrgRegDocument for link_org_address: no link gives null, otherwise the loaded
        /// TAddress is passed to CheckAddressByXsd before it is returned.
        /// </summary>
        private async Task<TAddress> GetOrgAdrAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var linkOrgAddress = data.GetCellValue(0, 0, "link_org_address").To<int?>();
            if (linkOrgAddress == null) return null;

            var address = await GetEgrnAddressAsync<TAddress>(parentProtocol, outData, linkOrgAddress.Value, cancellationToken)
                .ConfigureAwait(false);
            CheckAddressByXsd(address);

            return address;
        }

        /// <summary>
        /// Previous organization names come from the second table, so the DataSet must contain at
        /// least two tables.
        /// </summary>
        private static List<string> GetOrgPreviousData(DataSet data)
        {
            // An empty table yields null rather than an empty list. Rows whose names are all blank
            // still give an empty list; for example, rows "A", " " and null give ["A"].
            if (data.Tables[1].Rows.Count == 0) return null;
            var items = data.Tables[1].Rows.Cast<DataRow>()
                .Select(row => row["name"].To<string>())
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .ToList();

            return items;
        }

        /// <summary>
        /// org_type picks the parameter shape: 1 builds native (domestic) organization parameters,
        /// 2 builds foreign ones.
        /// </summary>
        private static TBaseNativeForeignParams GetOrgParams(DataSet data)
        {
            var orgType = data.GetCellValue(0, 0, "org_type").To<int>();
            var result = new TBaseNativeForeignParams();

            switch (orgType)
            {
                case 1:
                    result.Params = GetNativeOrgParams(data);
                    break;
                case 2:
                    result.Params = GetForeignOrgParams(data);
                    break;
                // Any other org_type, such as 0 or 3, throws a plain Exception, so the whole
                // organization fill fails.
                default:
                    throw new Exception();
            }

            return result;
        }

        /// <summary>
        /// Foreign organization parameters: reg_number and kio are copied as strings, even when
        /// they are null.
        /// </summary>
        private static TForeignOrgParams GetForeignOrgParams(DataSet data)
        {
            var orgParams = new TSubject_v026.TForeignOrgParams
            {
                RegNumber = data.GetCellValue(0, 0, "reg_number").To<string>(),
                Kio = data.GetCellValue(0, 0, "kio").To<string>()
            };

            var regDate = data.GetCellValue(0, 0, "reg_date").To<DateTime?>();
            // RegDate is not nullable on the model, so it is assigned only when reg_date holds a
            // value; otherwise it keeps the model's default.
            if (regDate != null)
            {
                orgParams.RegDate = regDate.Value;
            }

            var orgCountryCode = data.GetCellValue(0, 0, "org_country_code").To<string>();
            // org_country_code is converted through its XML enum value only when it is non-blank,
            // so CountryCode stays unset for missing codes.
            if (!string.IsNullOrWhiteSpace(orgCountryCode))
            {
                orgParams.CountryCode = orgCountryCode.GetEnumValueByXmlEnumValue<DCountry_v026.DCountry?>();
            }

            return orgParams;
        }

        /// <summary>
        /// Native organization parameters take OGRN from ogrn and INN from the org_inn column.
        /// reg_date follows the same optional rule as for foreign organizations.
        /// </summary>
        private static TNativeOrgParams GetNativeOrgParams(DataSet data)
        {
            var orgParams = new TSubject_v026.TNativeOrgParams
            {
                OGRN = data.GetCellValue(0, 0, "ogrn").To<string>(),
                INN = data.GetCellValue(0, 0, "org_inn").To<string>()
            };

            var regDate = data.GetCellValue(0, 0, "reg_date").To<DateTime?>();
            if (regDate != null)
            {
                orgParams.RegDate = regDate.Value;
            }
            return orgParams;
        }

        /// <summary>
        /// Builds contact details from phone, email and link_postal_address.
        /// </summary>
        private async Task<TContactInfo> GetContactInfoAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var phone = data.GetCellValue(0, 0, "phone").To<string>();
            var email = data.GetCellValue(0, 0, "email").To<string>();
            var linkPostalAddress = data.GetCellValue(0, 0, "link_postal_address").To<int?>();

            // When all three are empty, no TContactInfo is created and null is returned. For
            // example, phone "123", a blank email and no link give an object with only PhoneNumber
            // set.
            if (String.IsNullOrWhiteSpace(phone) && String.IsNullOrWhiteSpace(email) && linkPostalAddress == null)
                return null;

            var contactInfo = new TContactInfo();
            if (!string.IsNullOrWhiteSpace(phone))
            {
                contactInfo.PhoneNumber = phone;
            }

            if (!string.IsNullOrWhiteSpace(email))
            {
                contactInfo.EMail = email;
            }

            // The postal address is loaded by its link and passed to CheckAddressByXsd before it
            // is attached, the same way as the organization address.
            if (linkPostalAddress != null)
            {
                var address = await GetEgrnAddressAsync<TAddress>(parentProtocol, outData, linkPostalAddress.Value, cancellationToken)
                    .ConfigureAwait(false);
                CheckAddressByXsd(address);

                contactInfo.PostalAddress = address;
            }

            return contactInfo;
        }

        /// <summary>
        /// Schema text used for v1.2.2 documents, taken from the generated TDocument_v026 class.
        /// </summary>
        protected override string DOCUMENT_XSD => Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.XSD;

        /// <summary>
        /// Builds a new map from XmlDocType to the concrete v1.2.2 document class on every call.
        /// There are eighteen entries, one per document kind.
        /// </summary>
        protected override Dictionary<XmlDocType, Type> GetDocTypesDict()
        {
            return new Dictionary<XmlDocType, Type>
            {
                { XmlDocType.Document, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TDocument) },
                { XmlDocType.BasicStrictDocument, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TBasicStrictDocument) },
                { XmlDocType.BasicRequestDocument, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TBasicRequestDocument) },
                { XmlDocType.RequestDocument, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TRequestDocument) },
                { XmlDocType.StrictDocument, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TStrictDocument) },
                { XmlDocType.ConfirmPrivilege, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TConfirmPrivilege) },
                { XmlDocType.DocumentSeries, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TDocumentSeries) },
                { XmlDocType.DocumentWithNumber, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TDocumentWithNumber) },
                { XmlDocType.IdDocumentRestr, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TIdDocumentRestr) },
                { XmlDocType.LegalAct, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TLegalAct) },
                { XmlDocType.InterdepDocument, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TInterdepDocument) },
                { XmlDocType.LegalActRestr, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TLegalActRestr) },
                { XmlDocType.MapPlanDocumentRestr, typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TMapPlanDocumentRestr) },
                { XmlDocType.OtherDocumentRestr,typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TOtherDocumentRestr) },
                { XmlDocType.PaymentDocument,typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TPaymentDocument) },
                { XmlDocType.PaymentDocumentRestr,typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TPaymentDocumentRestr) },
                { XmlDocType.PowerOfAttorneyRestr,typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TPowerOfAttorneyRestr) },
                { XmlDocType.DecisionAuthority,typeof(Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026.TDecisionAuthority) }
            };
        }

        /// <summary>
        /// Bridges the base class's interface signature to the typed overload. A document that is
        /// not a v1.2.2 TDocument causes an InvalidCastException here.
        /// </summary>
        protected override async Task FillEgrnDocAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, EgrnDocument.IDocument document,
            IEnumerable<DocComponent> docComponents, CancellationToken cancellationToken)
        {
            var doc = (TDocument_v026.TDocument)document;
            await FillEgrnDocAsync(parentProtocol, outData, data, doc, docComponents, cancellationToken)
                .ConfigureAwait(false);
        }

        private async Task FillEgrnDocAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, TDocument_v026.TDocument document, 
            IEnumerable<DocComponent> docComponents, CancellationToken cancellationToken)
        {
            var linkDoc = data.GetCellValue(0, 0, "link").To<string>();
            // A child protocol labelled with the document's link value is added to the parent
            // before any fields are filled, so messages from loading the attachment are grouped
            // under this document.
            var protocol = new Protocol("Документ (ИД: " + linkDoc + ")");
            parentProtocol.InnerProtocols.Add(protocol);

            // id is read as a nullable Guid and then turned into a string. This happens whatever
            // components are requested.
            document.ID = data.GetCellValue(0, 0, "id").To<Guid?>().To<string>();
            // Components are applied in the order given. A repeated component simply fills the
            // same field again.
            foreach (var component in docComponents)
                switch (component)
                {
                    case DocComponent.DocumentType:
                        var docTypeCode = data.GetCellValue(0, 0, "doc_type_code").To<string>();
                        SetDocumentType(document, DocumentCodeType.Code, docTypeCode);
                        break;
                    case DocComponent.RepresentativeDocType:
                        var representativeDocTypeCode = data.GetCellValue(0, 0, "representative_doc_type_code").To<string>();
                        SetDocumentType(document, DocumentCodeType.RepresentativeDocCode, representativeDocTypeCode);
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
                        // Uses the child protocol rather than the parent, and the v1.2.2
                        // attachment, file and paper-copy classes as type arguments.
                        var attachment = await GetAttachmentAsync<TAttachment, TFileDesc,
                            TAttachmentFile, TReceivedInPaper, TQuantity>(protocol, outData, data, cancellationToken)
                            .ConfigureAwait(false);
                        document.Attachment = attachment;
                        break;
                    case DocComponent.Notes:

                        var notes = GetDocNotes<TNote>(data);
                        document.Notes = notes;
                        break;
                    // These five components depend on the runtime document type.
                    // TDecisionAuthority is tested first, then TBasicStrictDocument, and a
                    // document of neither type is left unchanged for these components.
                    case DocComponent.Series:
                    case DocComponent.Issuer:
                    case DocComponent.DurationStart:
                    case DocComponent.DurationStop:
                    case DocComponent.NotaryInfo:
                        switch (document)
                        {
                            case TDecisionAuthority decisionAuthority:
                                FillDecisionAuthorityDocument(data, decisionAuthority, component);
                                break;
                            case TBasicStrictDocument basicStrictDocument:
                                FillTBasicStrictDocument(data, basicStrictDocument, component);
                                break;
                        }
                        break;
                    case DocComponent.RequestDocumentType:
                        // The direct cast means RequestDocumentType must only be requested for a
                        // TRequestDocument, or an InvalidCastException is thrown. The same holds
                        // for the legal act, interdepartmental and payment cases below.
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
                        var paymentDocument = (TPaymentDocument)document;
                        // Unlike the other type-specific fill methods, the payment fill is not
                        // given the component, so it receives only the data and the document.
                        FillTPaymentDocument(data, paymentDocument);
                        break;
                }
        }
    }
}
