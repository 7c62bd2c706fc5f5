/*
 * Builds the contact, representative and border-address parts of an EGRN request from values
 * stored in a DataSet. Each method reads named columns at cell position (0, 0) and turns the
 * stored integer links into typed XML objects. The adapter's generic lookups GetEgrnAddressAsync,
 * GetEgrnDeclarantAsync and GetEgrnDocAsync do that loading, and each lookup is awaited with
 * ConfigureAwait(false). GetRepresentative relies on GetDocumentReferAsync. That method adds each
 * loaded document to the shared _documentRefer collection under its link and returns only an ID
 * reference, so the representative carries just the document ID.
 */
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Smev.REQUEST;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Allabex.SMEV.DomainModels.Smev3.Adapter.Stubs;
using Allabex.SMEV.DomainModels.Smev3.Messages.Messages;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev;
using Allabex.SMEV.XML.Data.XML.Smev.Classes;
using Allabex.SMEV.XML.Data.XML.Smev3;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TOrganization_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TRequestKPZU_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TRequestReason_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TRequestRights_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EGRNStatement;
using TAddress = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddress;
using TAddressBorderKind = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressBorderKind;
using TAddressChangeKind = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressChangeKind;
using TAddressCity = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressCity;
using TAddressCityBorder = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressCityBorder;
using TAddressClassifierKind = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressClassifierKind;
using TAddressCountry = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressCountry;
using TAddressDistrict = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressDistrict;
using TAddressForeign = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressForeign;
using TAddressHierarhy = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressHierarhy;
using TAddressLocality = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressLocality;
using TAddressLocalityBorder = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressLocalityBorder;
using TAddressRegion = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressRegion;
using TAddressRink = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressRink;
using TAddressStreet = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressStreet;
using TAddressType = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressType;
using TAddressUnknownRF = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1.TAddressUnknownRF;
using TDocProvided = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1.TDocProvided;
using TDocument = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1.TDocument;
using TDocumentRefer = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1.TDocumentRefer;
using TEGRNRequestRepresentative = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1.TEGRNRequestRepresentative;
using TRequestPurposeKPZU = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TRequestKPZU_v0_1.TRequestPurposeKPZU;
using TRequestReason = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TRequestReason_v0_1.TRequestReason;
using TRequestRights = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TRequestRights_v0_1.TRequestRights;
using TRequestorByEmail = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1.TRequestorByEmail;
using TSubject = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1.TSubject;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    /// <summary>
    /// Адаптер основания Росреестра
    /// </summary>
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter
        where TEgrnStatementXml : IEgrnStatementXml, new()
        where TEgrnRequestXml : IEgrnRequestXml, new()
    {
        #region Методы

        /// <summary>
        /// Chooses which kind of border address to load from the border_adr_type column and
        /// collects the result as a list of TAddressCity. Region, city-border and locality
        /// addresses all go into that list.
        /// </summary>
        private async Task<List<TAddressCity>> GetBorderAddress(Tools.Protocol parentProtocol, Smev3OutData outData,
            DataSet data, CancellationToken cancellationToken)
        {
            // The column value is converted to int before the switch, so only the values 1, 2 and
            // 3 select a branch.
            var _borderType = data.GetCellValue(0, 0, "border_adr_type").To<int>();

            var result = new List<TAddressCity>();

            switch (_borderType)
            {
                // Type 1 describes a border between two regions, so two region links are read and
                // resolved in one call.
                case 1:
                    {
                        // Both region links are always passed, in the order link_region_1 then
                        // link_region_2.
                        var regionList = new List<int> { data.GetCellValue(0, 0, "link_region_1").To<int>(), data.GetCellValue(0, 0, "link_region_2").To<int>() };
                        var regionResult = await GetEgrnAddressAsync<TAddressRegion>(parentProtocol, outData,
                            regionList, cancellationToken).ConfigureAwait(false);

                        // The lookup returns pairs, and only their values are kept. The list gets
                        // one entry per returned pair.
                        result.AddRange(regionResult.Select(pair => pair.Value).ToList());
                        break;
                    }
                // Type 2 resolves the single link_city link as a city border and adds exactly one
                // entry. For example, border_adr_type 2 with link_city 15 yields a one-item list
                // holding the address loaded for link 15.
                case 2:
                    {
                        var link_city = data.GetCellValue(0, 0, "link_city").To<int>();
                        var address = await GetEgrnAddressAsync<TAddressCityBorder>(parentProtocol, outData, link_city, cancellationToken)
                            .ConfigureAwait(false);

                        result.Add(address.Adr);
                        break;
                    }
                // Type 3 works like type 2 but loads a locality from link_locality.
                case 3:
                    {
                        var link_locality = data.GetCellValue(0, 0, "link_locality").To<int>();
                        var address = await GetEgrnAddressAsync<TAddressLocality>(parentProtocol, outData, link_locality, cancellationToken)
                            .ConfigureAwait(false);

                        result.Add(address.Adr);
                        break;
                    }
                // Any other border type, including a value that converts to 0, ends in a plain
                // exception, so no partial list is returned.
                default:
                    throw new Exception();
            }

            return result;
        }

        /// <summary>
        /// Builds the contact block from the phone, email and link_postal_address columns, or
        /// returns null when none of them carries a value.
        /// </summary>
        private async Task<TContactInfo> GetContacts(Tools.Protocol parentProtocol, Smev3OutData outData,
            DataSet data, CancellationToken cancellationToken)
        {

            var phone = data.GetCellValue(0, 0, "phone").To<string>();
            var email = data.GetCellValue(0, 0, "email").To<string>();
            // The postal link is read as a nullable int, so a missing link stays null and is not
            // treated as link 0.
            var linkPostalAddress = data.GetCellValue(0, 0, "link_postal_address").To<int?>();

            // Whitespace-only phone and email count as empty. A row with blank phone and email and
            // no postal link therefore produces no contact object at all.
            if (string.IsNullOrWhiteSpace(phone) && string.IsNullOrWhiteSpace(email) && linkPostalAddress == null)
                return null;

            var result = new TContactInfo();

            // Each field is set only when it has content. With phone "  ", email "a@b" and no
            // postal link, the result has only EMail filled.
            if (!string.IsNullOrWhiteSpace(phone))
                result.PhoneNumber = phone;

            if (!string.IsNullOrWhiteSpace(email))
                result.EMail = email;

            // The postal address is loaded only when a link exists. It is checked against its XSD
            // before it is attached to the result.
            if (linkPostalAddress != null)
            {
                var address = await GetEgrnAddressAsync<TAddress>(parentProtocol, outData, 
                    linkPostalAddress.Value, cancellationToken).ConfigureAwait(false);

                // The check receives the loaded address together with its schema information. Its
                // first argument is passed as null.
                CheckAddressByXsd(null, address.Adr, address.XSD);
                result.PostalAddress = address.Adr;
            }


            return result;
        }

        /// <summary>
        /// Returns null when the row names no representative declarant. Otherwise it combines the
        /// declarant subject with a reference to the representative's authorising document.
        /// </summary>
        private async Task<TEGRNRequestRepresentative> GetRepresentative(Tools.Protocol parentProtocol, Smev3OutData outData,
            DataSet data, CancellationToken cancellationToken)
        {
            // This link decides whether a representative section exists at all.
            int? reprLink = data.GetCellValue(0, 0, "link_representative_declarant").To<int?>();

            if (reprLink == null)
                return null;

            // The document link is read only after a representative link is found, and it is
            // converted to a non-nullable int.
            var representativeDocLink = data.GetCellValue(0, 0, "link_representative_doc").To<int>();

            var repr = new TEGRNRequestRepresentative();

            // The representative's subject is loaded as a TEGRNRequestDeclarant from the
            // representative link.
            repr.Subject = await GetEgrnDeclarantAsync<TEGRNRequestDeclarant>(parentProtocol, outData, reprLink.Value, 
                cancellationToken).ConfigureAwait(false);

            // This goes through GetDocumentReferAsync, so the document itself is stored in
            // _documentRefer and only its ID lands in the representative.
            repr.RepresentativeDocumentRef = await GetDocumentReferAsync<TDocument>(parentProtocol, outData,
                representativeDocLink, cancellationToken).ConfigureAwait(false);

            return repr;
        }

        /// <summary>
        /// Loads a document of type T by its link and returns a TDocumentRefer that holds only that
        /// document's ID.
        /// </summary>
        private async Task<TDocumentRefer> GetDocumentReferAsync<T>(Tools.Protocol parentProtocol, Smev3OutData outData, int link,
            CancellationToken cancellationToken)
            where T : TDocument
        {
            var refer = await GetEgrnDocAsync<T>(parentProtocol, outData, link, cancellationToken).ConfigureAwait(false);

            // The full loaded document is added to the shared _documentRefer collection under the
            // same link used to load it.
            _documentRefer.Add(link, refer);

            // Only the ID of the loaded document is copied into the returned reference.
            return new TDocumentRefer { DocumentID = refer.ID };
        }

        #endregion
    }
}
