/*
 * Fills EGRN v1.1.2 XML objects (other subjects, organizations, cities, regions, countries and
 * contact info) from DataSet query results. Most fields come from row 0 of table 0, read by column
 * name and converted with To<T>. Optional dates and codes are assigned only when a value is
 * present. Link columns are turned into documents or addresses through GetEgrnDocAsync and
 * GetEgrnAddressAsync, and each result is checked against its XSD. The component-driven fillers
 * set one property per call, so a caller runs them once per SubjectComponent on the same target.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Allabex.Core.Data;
using Allabex.SMEV.DomainModels.Tools;

using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;

using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;
using Allabex.SMEV.XML.Extensions;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public partial class EgrnAdapter_v1_1_2 : EgrnAdapter
    {
        #region Functions

        /// <summary>
        /// Sets the single property chosen by component and leaves the others alone. A null target
        /// is ignored. A component with no case here, such as OrgParams, changes nothing.
        /// </summary>
        private static void FillTBasicOtherSubject
            (
                TBasicOtherSubject basicOtherSubject,
                DataSet data,
                SubjectComponent component
            )
        {
            if (basicOtherSubject == null) return;
            switch (component)
            {
                case SubjectComponent.Name:
                    basicOtherSubject.Name = data.GetCellValue(0, 0, "name").To<string>();
                    break;
                case SubjectComponent.OrgInn:
                    basicOtherSubject.INN = data.GetCellValue(0, 0, "org_inn").To<string>();
                    break;
                case SubjectComponent.Ogrn:
                    basicOtherSubject.OGRN = data.GetCellValue(0, 0, "ogrn").To<string>();
                    break;
                case SubjectComponent.Kpp:
                    basicOtherSubject.KPP = data.GetCellValue(0, 0, "kpp").To<string>();
                    break;
                case SubjectComponent.RegDate:
                    // A null reg_date leaves RegDate at its current value rather than writing a
                    // default DateTime.
                    DateTime? basicOtherSubjectRegDate = data.GetCellValue(0, 0, "reg_date").To<DateTime?>();
                    if (basicOtherSubjectRegDate.HasValue) 
                    {
                        basicOtherSubject.RegDate = basicOtherSubjectRegDate.Value;
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies mo_name into the city name. A null city is skipped.
        /// </summary>
        private static void FillTCity(TCity city, DataSet data)
        {
            if (city == null) return;
            city.Name = data.GetCellValue(0, 0, "mo_name").To<string>();
        }

        /// <summary>
        /// Unlike FillTCity this has no null check on rfSubject, so the caller must pass an
        /// instance.
        /// </summary>
        private static void FillTRFSubject
            (
                TRFSubject rfSubject,
                DataSet data
            )
        {
            string regionCode = data.GetCellValue(0, 0, "region_code").To<string>();
            if(!string.IsNullOrWhiteSpace(regionCode))
            {
                // Matches the region_code string against the XmlEnum values of dRegionsRF. A null
                // or whitespace code leaves SubjectCode unchanged.
                rfSubject.SubjectCode = regionCode.GetEnumValueByXmlEnumValue<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DRegionsRF_v0_1.dRegionsRF?>();
            }
        }

        /// <summary>
        /// Works like FillTRFSubject, but for country_code and DCountry. It also requires a
        /// non-null country.
        /// </summary>
        private static void FillTCountry
            (
                TCountry country,
                DataSet data
            )
        {
            string countryCode = data.GetCellValue(0, 0, "country_code").To<string>();
            if (!string.IsNullOrWhiteSpace(countryCode))
            {
                country.CountryCode = countryCode.GetEnumValueByXmlEnumValue<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DCountry_v0_1.DCountry?>();
            }
        }
        
        /// <summary>
        /// Only the OrgRegDoc and OrgAdr components do asynchronous lookups, and only they use
        /// parentProtocol, outData and the token. The other cases finish synchronously.
        /// </summary>
        private async Task FillTBasicOrganizationAsync
            (
                Protocol parentProtocol,
                Smev3OutData outData,
                TBasicOrganization organization,
                DataSet data,
                SubjectComponent component,
                CancellationToken cancellationToken
            )
        {
            if (organization == null) return;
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
                    // When link_org_reg_doc is empty this assigns null, which clears any
                    // RegDocument set earlier.
                    organization.RegDocument = await GetOrgRegDocument(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                    break;
                case SubjectComponent.OrgAdr:
                    organization.Address = await GetOrgAdrAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                    break;
                case SubjectComponent.OrgPreviousData:
                    organization.PreviousData = GetOrgPreviousData(data);
                    break;
            }
        }

        /// <summary>
        /// Reads the document id from link_org_reg_doc, loads that document and validates it
        /// against the XSD before returning it. Returns null when the column is null.
        /// </summary>
        private async Task<TDocument> GetOrgRegDocument(Protocol parentProtocol, Smev3OutData outData, DataSet data,
            CancellationToken cancellationToken)
        {
            var linkOrgRegDoc = data.GetCellValue(0, 0, "link_org_reg_doc").To<int?>();
            if (!linkOrgRegDoc.HasValue) return null;
            // The id comes from row 0 of table 0, so each call resolves at most one registration
            // document.
            var document = await GetEgrnDocAsync<TDocument>(parentProtocol, outData, linkOrgRegDoc.Value, cancellationToken).ConfigureAwait(false);
            CheckDocByXsd(document);
            return document;
        }

        /// <summary>
        /// Follows the same steps as GetOrgRegDocument, but for the link_org_address column and an
        /// address lookup.
        /// </summary>
        private async Task<TAddress> GetOrgAdrAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data,
            CancellationToken cancellationToken)
        {
            var linkOrgAddress = data.GetCellValue(0, 0, "link_org_address").To<int?>();
            if (!linkOrgAddress.HasValue) return null;
            var address = await GetEgrnAddressAsync<TAddress>(parentProtocol, outData, linkOrgAddress.Value, cancellationToken).ConfigureAwait(false);
            CheckAddressByXsd(address);
            return address;
        }

        /// <summary>
        /// Reads previous names from table 1, one row per name, so the DataSet must have at least
        /// two tables. An empty table gives null. If rows exist but all are blank, the result is an
        /// empty list.
        /// </summary>
        private static List<string> GetOrgPreviousData(DataSet data)
        {
            if (data.Tables[1].Rows.Count == 0) return null;
            // Example: rows "A", "  ", "B" give the list ["A", "B"], because whitespace-only names
            // are dropped.
            var orgPreviousData = data.Tables[1].Rows.Cast<DataRow>()
                .Select(row => row["name"].To<string>())
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .ToList();
            return orgPreviousData;
        }
        
        /// <summary>
        /// Chooses the parameter shape from org_type. A value of 1 builds native (Russian)
        /// parameters and 2 builds foreign ones.
        /// </summary>
        private static TBaseNativeForeignParams GetOrgParams(DataSet data)
        {
            const int orgTypeNative = 1;
            const int orgTypeForeign = 2;
            int orgType = data.GetCellValue(0, 0, "org_type").To<int>();
            var nativeForeignParams = new TBaseNativeForeignParams();
            switch (orgType)
            {
                case orgTypeNative:
                    nativeForeignParams.Params = GetNativeOrgParams(data);
                    break;
                case orgTypeForeign:
                    nativeForeignParams.Params = GetForeignOrgParams(data);
                    break;
                // Any other org_type, such as 3, throws, so a caller asking for OrgParams must
                // ensure the type is 1 or 2.
                default:
                    throw new Exception();
            }

            return nativeForeignParams;
        }

        private static TForeignOrgParams GetForeignOrgParams(DataSet data)
        {
            // All four fields are assigned through the TBaseForeignOrgParams type, reading
            // reg_number, kio, reg_date and org_country_code from row 0.
            var foreignOrgParams = new TForeignOrgParams();
            ((TBaseForeignOrgParams)foreignOrgParams).RegNumber = data.GetCellValue(0, 0, "reg_number").To<string>();
            ((TBaseForeignOrgParams)foreignOrgParams).Kio = data.GetCellValue(0, 0, "kio").To<string>();
            // RegDate is set only when reg_date is not null.
            DateTime? regDate = data.GetCellValue(0, 0, "reg_date").To<DateTime?>();
            if (regDate.HasValue)
            {
                ((TBaseForeignOrgParams)foreignOrgParams).RegDate = regDate.Value;
            }
            // The country comes from org_country_code, not country_code as in FillTCountry. A
            // blank value leaves CountryCode unset.
            string foreignOrgCountryCode = data.GetCellValue(0, 0, "org_country_code").To<string>();
            if (!string.IsNullOrWhiteSpace(foreignOrgCountryCode))
            {
                ((TBaseForeignOrgParams)foreignOrgParams).CountryCode = foreignOrgCountryCode.GetEnumValueByXmlEnumValue<Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DCountry_v0_1.DCountry?>();
            }
            return foreignOrgParams;
        }

        /// <summary>
        /// Reads ogrn and org_inn, the same columns FillTBasicOtherSubject uses, and sets RegDate
        /// only when reg_date is present.
        /// </summary>
        private static TNativeOrgParams GetNativeOrgParams(DataSet data)
        {
            var nativeOrgParams = new TNativeOrgParams
            {
                OGRN = data.GetCellValue(0, 0, "ogrn").To<string>(),
                INN = data.GetCellValue(0, 0, "org_inn").To<string>()
            };
            DateTime? regDate = data.GetCellValue(0, 0, "reg_date").To<DateTime?>();
            if (regDate.HasValue)
            {
                nativeOrgParams.RegDate = regDate.Value;
            }
            return nativeOrgParams;
        }

        /// <summary>
        /// Builds contact info from the phone, email and link_postal_address columns. Returns null
        /// when all three are absent. Whitespace-only strings count as absent.
        /// </summary>
        private async Task<TContactInfo> GetContactInfoAsync(
            Protocol parentProtocol,
            Smev3OutData outData,
            DataSet data,
            CancellationToken cancellationToken)
        {
            string phone = data.GetCellValue(0, 0, "phone").To<string>();
            string email = data.GetCellValue(0, 0, "email").To<string>();
            int? linkPostalAddress = data.GetCellValue(0, 0, "link_postal_address").To<int?>();
            // Example: phone "  ", email null and no link give null. Phone "123" with no link
            // gives an object that has only PhoneNumber set.
            if (string.IsNullOrWhiteSpace(phone) && string.IsNullOrWhiteSpace(email) &&
                !linkPostalAddress.HasValue)
            {
                return null;
            }
            var contactInfo = new TContactInfo();
            if (!string.IsNullOrWhiteSpace(phone))
            {
                contactInfo.PhoneNumber = phone;
            }
            if (!string.IsNullOrWhiteSpace(email))
            {
                contactInfo.EMail = email;
            }
            if (linkPostalAddress.HasValue)
            {
                // The postal address is loaded by id and validated before it is attached, like the
                // organization address.
                var address = await GetEgrnAddressAsync<TAddress>(parentProtocol, outData, linkPostalAddress.Value, cancellationToken).ConfigureAwait(false);
                CheckAddressByXsd(address);
                contactInfo.PostalAddress = address;
            }
            return contactInfo;
        }

        #endregion

        /// <summary>
        /// Maps each XmlDocType to its v1.1.2 class, 18 pairs in all. Dictionary.Add throws on a
        /// duplicate key, so each XmlDocType may appear only once here.
        /// </summary>
        protected override Dictionary<XmlDocType, Type> GetDocTypesDict()
        {
            var docTypes = new Dictionary<XmlDocType, Type>();
            docTypes.Add(XmlDocType.Document, typeof(TDocument));
            docTypes.Add(XmlDocType.BasicStrictDocument, typeof(TBasicStrictDocument));
            docTypes.Add(XmlDocType.BasicRequestDocument, typeof(TBasicRequestDocument));
            docTypes.Add(XmlDocType.RequestDocument, typeof(TRequestDocument));
            docTypes.Add(XmlDocType.StrictDocument, typeof(TStrictDocument));
            docTypes.Add(XmlDocType.ConfirmPrivilege, typeof(TConfirmPrivilege));
            docTypes.Add(XmlDocType.DocumentSeries, typeof(TDocumentSeries));
            docTypes.Add(XmlDocType.DocumentWithNumber, typeof(TDocumentWithNumber));
            docTypes.Add(XmlDocType.IdDocumentRestr, typeof(TIdDocumentRestr));
            docTypes.Add(XmlDocType.LegalAct, typeof(TLegalAct));
            docTypes.Add(XmlDocType.InterdepDocument, typeof(TInterdepDocument));
            docTypes.Add(XmlDocType.LegalActRestr, typeof(TLegalActRestr));
            docTypes.Add(XmlDocType.MapPlanDocumentRestr, typeof(TMapPlanDocumentRestr));
            docTypes.Add(XmlDocType.OtherDocumentRestr, typeof(TOtherDocumentRestr));
            docTypes.Add(XmlDocType.PaymentDocument, typeof(TPaymentDocument));
            docTypes.Add(XmlDocType.PaymentDocumentRestr, typeof(TPaymentDocumentRestr));
            docTypes.Add(XmlDocType.PowerOfAttorneyRestr, typeof(TPowerOfAttorneyRestr));
            docTypes.Add(XmlDocType.DecisionAuthority, typeof(TDecisionAuthority));
            return docTypes;
        }

        /// <summary>
        /// Uses the XSD carried by TDocument as the document schema for this version.
        /// </summary>
        protected override string DOCUMENT_XSD => TDocument.XSD;

        /// <summary>
        /// Narrows the version-neutral document interface to the v1.1.2 TDocument before filling.
        /// </summary>
        protected override async Task FillEgrnDocAsync
        (
            Protocol parentProtocol,
            Smev3OutData outData,
            DataSet data,
            EgrnDocument.IDocument document,
            IEnumerable<DocComponent> docComponents,
            CancellationToken cancellationToken
        )
        {
            // The cast throws InvalidCastException for any document that is not a v1.1.2
            // TDocument.
            TDocument doc = (TDocument) document;
            // Calls FillEgrnDocAsync again with the statically typed TDocument, so overload
            // resolution binds on that type. It passes all other arguments through unchanged.
            await FillEgrnDocAsync(
                parentProtocol,
                outData,
                data,
                doc,
                docComponents,
                cancellationToken
            ).ConfigureAwait(false);
        }
    }
}
