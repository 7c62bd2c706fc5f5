/*
 * Copies values from query-result DataSets onto the EGRN XML subject objects: registrar, natural
 * person, other subject, organization, city, Russian region and country. Each Fill method takes a
 * SubjectComponent and sets only the property for that component, so a caller builds a full
 * subject by calling it once per component. Nested parts such as addresses, identity documents and
 * registration documents are built only when at least one of their source keys is non-blank. They
 * are then delegated to GetTAddressesAsync, GetTDocRefAsync or GetTDocumentAsync, with the same
 * protocol, out data and cancellation token passed through. Code strings become enum values
 * through EnumExtensions.GetEnumValueByXmlEnumValue, and some unmappable values raise a plain
 * Exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn.Data;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.ExchangeLogic;
using Allabex.SMEV.ExchangeLogic.Crypto;
using Allabex.SMEV.ExchangeLogic.Crypto.Sign;
using Allabex.SMEV.ExchangeLogic.Validation;
using Allabex.SMEV.Ref;
using Allabex.SMEV.WS;
using Allabex.SMEV.XML.Data.Common;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Commons_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DCountry_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DRegionsRF_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.Interfaces.Common.Smev3;
using Allabex.SMEV.XML.Security.XmlDSig;
using Allabex.Utilities;
using Allabex.Utilities.Extensions;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    /// <summary>
    ///Адаптер для выполнения поиска в ЕГРН
    /// </summary>
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter
        where TEgrnStatementXml : IEgrnStatementXml, new()
        where TEgrnRequestXml : IEgrnRequestXml, new()
    {
        /// <summary>
        /// Sets all four registrar fields from the same cell position, each read by column name;
        /// the role goes through GetRole, so a missing role_type stops the fill with an exception
        /// after the first three fields are already set.
        /// </summary>
        private static void FillTStructRegistrar(TStructRegistrar structRegistrar, DataSet data)
        {
            structRegistrar.Login = data.GetCellValue(0, 0, "login").To<string>();
            structRegistrar.Appointment = data.GetCellValue(0, 0, "appointment").To<string>();
            structRegistrar.Department = data.GetCellValue(0, 0, "department").To<string>();
            structRegistrar.Role = GetRole(data);
        }

        /// <summary>
        /// Turns the numeric role_type cell into a DRole by prefixing a zero before the XML enum
        /// lookup. For example, 5 becomes "05" and 12 becomes "012".
        /// </summary>
        private static DRole? GetRole(DataSet data)
        {
            var xmlEnumValue = data.GetCellValue(0, 0, "role_type").To<int?>();
            if (xmlEnumValue != null)
            {
                return EnumExtensions.GetEnumValueByXmlEnumValue<DRole?>($"0{xmlEnumValue}");
            }

            // Reached only when role_type is empty or does not convert to an int, so a registrar
            // row without a role cannot be filled.
            throw new Exception();
        }

        /// <summary>
        /// Fills one person property per call, chosen by component. A null person is ignored, and
        /// components with no case here leave the person unchanged. The document, address and
        /// previous-data cases await helpers that may return null, which clears the property.
        /// </summary>
        private async Task FillTBasicPersonAsync(Protocol parentProtocol, Smev3OutData outData, TBasicPerson basicPerson, DataSet data, SubjectComponent component,
            CancellationToken cancellationToken)
        {
            if (basicPerson == null)
            {
                return;
            }

            switch (component)
            {
                case SubjectComponent.Fio:
                    basicPerson.Surname = data.GetCellValue(0, 0, "fm").To<string>();
                    basicPerson.Firstname = data.GetCellValue(0, 0, "im").To<string>();
                    basicPerson.Patronymic = data.GetCellValue(0, 0, "ot").To<string>();
                    break;

                case SubjectComponent.BirthDate:
                    // BirthDate is assigned only when the cell holds a date, so an empty cell
                    // keeps whatever value the property already had instead of overwriting it.
                    var birthDateValue = data.GetCellValue(0, 0, "birth_date").To<DateTime?>();
                    if (birthDateValue != null)
                    {
                        basicPerson.BirthDate = birthDateValue.Value;
                    }

                    break;

                case SubjectComponent.BirthPlace:
                    basicPerson.BirthPlace = data.GetCellValue(0, 0, "birth_place").To<string>();
                    break;

                case SubjectComponent.Sex:
                    basicPerson.Gender = GetGender(data);
                    break;

                case SubjectComponent.PersonDoc:
                    // Null is stored when every identity-document key is blank; otherwise it is
                    // the single document built from the IdDocuments path.
                    basicPerson.IDDocumentRef = await GetPersonDocAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                    break;

                case SubjectComponent.PersonAdr:
                    basicPerson.Address = await GetPersonAddressAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                    break;

                case SubjectComponent.Citizenship:
                    basicPerson.Citizenship = GetCitizenship(data);
                    break;

                case SubjectComponent.Snils:
                    basicPerson.SNILS = data.GetCellValue(0, 0, "snils").To<string>();
                    break;

                case SubjectComponent.PersonInn:
                    basicPerson.INN = data.GetCellValue(0, 0, "person_inn").To<string>();
                    break;

                case SubjectComponent.PersonPreviousData:
                    // Null when the surname, document code and name fields of the previous data
                    // are all blank.
                    basicPerson.PreviousData = await GetBasicPersonPreviousDataAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                    break;
            }
        }

        /// <summary>
        /// Builds the person's address from the dotted key path under the subject's person address.
        /// It first checks four sub-keys so that GetTAddressesAsync is only called when there is
        /// something to build.
        /// </summary>
        private async Task<TPersonAddress> GetPersonAddressAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var addressValue = data.GetCellValue<string>($"{SubjectIndex}.{PersonValue}.{AddressValue}.{AddressList}.{InoValue}");
            var addressCode = data.GetCellValue<string>($"{SubjectIndex}.{PersonValue}.{AddressValue}.{AddressList}.{CodeValue}");
            var captionPlace = data.GetCellValue<string>($"{SubjectIndex}.{PersonValue}.{AddressValue}.{CaptionPlace}");
            var regionCode = data.GetCellValue<string>($"{SubjectIndex}.{PersonValue}.{AddressValue}.{RegionCode}");

            // All four blank, for example null, empty or spaces only, means the person has no
            // address, and null is returned without an address lookup.
            if (string.IsNullOrWhiteSpace(addressValue)
                && string.IsNullOrWhiteSpace(addressCode)
                && string.IsNullOrWhiteSpace(captionPlace)
                && string.IsNullOrWhiteSpace(regionCode))
            {
                return null;
            }

            // The collection expression passes a one-element list holding the address prefix, so
            // the helper builds addresses for that single path.
            var addresses =
                await GetTAddressesAsync(parentProtocol, outData, [$"{SubjectIndex}.{PersonValue}.{AddressValue}"], cancellationToken).ConfigureAwait(false);
            // SingleOrDefault gives null for an empty result and throws if the helper returns more
            // than one address for the one prefix.
            return addresses.SingleOrDefault();
        }

        /// <summary>
        /// Mirrors the address logic for the identity document: four sub-keys under the IdDocuments
        /// path are checked for content before GetTDocRefAsync is asked to build a reference.
        /// </summary>
        private async Task<TDocumentRefer> GetPersonDocAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var guid = data.GetCellValue<string>($"{SubjectIndex}.{PersonValue}.{IdDocuments}.{RGuid}");
            var docCode = data.GetCellValue<string>($"{SubjectIndex}.{PersonValue}.{IdDocuments}.{CodeValue}");
            var name = data.GetCellValue<string>($"{SubjectIndex}.{PersonValue}.{IdDocuments}.{PersonDocName}");
            var seriesAndNumber = data.GetCellValue<string>($"{SubjectIndex}.{PersonValue}.{IdDocuments}.{IdDocumentsData}");
            if (string.IsNullOrWhiteSpace(guid)
                && string.IsNullOrWhiteSpace(docCode)
                && string.IsNullOrWhiteSpace(name)
                && string.IsNullOrWhiteSpace(seriesAndNumber))
            {
                return null;
            }

            // Only one path is passed, and SingleOrDefault below accepts zero or one document and
            // throws on more.
            var documents =
                await GetTDocRefAsync(parentProtocol, outData, [$"{SubjectIndex}.{PersonValue}.{IdDocuments}"], cancellationToken).ConfigureAwait(false);
            return documents.SingleOrDefault();
        }

        /// <summary>
        /// Builds the person's previous data from a tuple of three fields. If all three are blank
        /// it returns null; otherwise the old document comes from GetTDocumentAsync using the whole
        /// DataSet.
        /// </summary>
        private async Task<TBasicPersonPreviousData> GetBasicPersonPreviousDataAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var (nFmIm, docCode, name) = GetBasicPersonPreviousDataFields(data);
            if (string.IsNullOrWhiteSpace(nFmIm) && string.IsNullOrWhiteSpace(docCode) && string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            return new TBasicPersonPreviousData
            {
                OldSurname = nFmIm,
                OldFirstname = nFmIm,
                OldPatronymic = nFmIm,
                OldDoc = await GetTDocumentAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false)
            };
        }

        /// <summary>
        /// Определяет <see cref="TSubject.Citizenship" />
        /// </summary>
        /// <param name="data">Данные таблицы, из котороых будет заполняться <see cref="TSubject.Citizenship" /></param>
        private static TCitizenship GetCitizenship(DataSet data)
        {
            // Citizenship is read from two columns: a country code and a without-citizenship flag.
            var countryCode = data.GetCellValue(0, 0, "citizenship_country_code").To<string>();
            var withoutCitizenship = data.GetCellValue(0, 0, "without_citizenship").To<bool?>();
            // An object is created only when the flag is true or a country code is present; a
            // false or empty flag with a blank code returns null.
            if (!string.IsNullOrWhiteSpace(countryCode) || (withoutCitizenship != null && withoutCitizenship.Value))
            {
                var result = new TCitizenship();
                // The flag wins over the code. With without_citizenship true and any country code,
                // Item is set to true and the code is not looked up.
                if (withoutCitizenship != null && withoutCitizenship.Value)
                {
                    result.Item = true;
                }
                else if (!string.IsNullOrWhiteSpace(countryCode))
                {
                    // The country code string is matched against the DCountry XML enum values, and
                    // the nullable result is stored as the Item.
                    var country = EnumExtensions.GetEnumValueByXmlEnumValue<DCountry?>(countryCode);
                    result.Item = country;
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Maps the numeric sex cell: 1 gives SGender.M, 2 gives SGender.W, and an empty cell gives
        /// null.
        /// </summary>
        private static SGender? GetGender(DataSet data)
        {
            var xmlEnumValue = data.GetCellValue(0, 0, "sex").To<int?>();
            if (xmlEnumValue != null)
            {
                switch (xmlEnumValue)
                {
                    case 1:
                        return SGender.M;

                    case 2:
                        return SGender.W;
                }
            }
            else
            {
                return null;
            }

            // Any non-null value other than 1 or 2 reaches this line and throws, so a gender of 3
            // stops the person fill.
            throw new Exception();
        }

        /// <summary>
        /// Other-subject counterpart of the person fill: one component per call, a null target is
        /// ignored, and unknown components do nothing.
        /// </summary>
        private static void FillTBasicOtherSubject(TBasicOtherSubject basicOtherSubject, DataSet data, SubjectComponent component)
        {
            if (basicOtherSubject == null)
            {
                return;
            }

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

                // As with birth date, RegDate changes only when the cell holds a date.
                case SubjectComponent.RegDate:
                    var regDateValue = data.GetCellValue(0, 0, "reg_date").To<DateTime?>();
                    if (regDateValue != null)
                    {
                        basicOtherSubject.RegDate = regDateValue.Value;
                    }

                    break;
            }
        }

        /// <summary>
        /// Only the city name is filled, taken from the mo_name column; a null city is ignored.
        /// </summary>
        private static void FillTCity(TCity city, DataSet data)
        {
            if (city == null)
            {
                return;
            }

            city.Name = data.GetCellValue(0, 0, "mo_name").To<string>();
        }

        /// <summary>
        /// Sets the region code only when region_code is non-blank. A blank code leaves SubjectCode
        /// untouched and never dereferences rfSubject.
        /// </summary>
        private static void FillTRFSubject(TRFSubject rfSubject, DataSet data)
        {
            var xmlEnumValue = data.GetCellValue(0, 0, "region_code").To<string>();
            if (!string.IsNullOrWhiteSpace(xmlEnumValue))
            {
                var subjectCode = EnumExtensions.GetEnumValueByXmlEnumValue<dRegionsRF?>(xmlEnumValue);
                rfSubject.SubjectCode = subjectCode;
            }
        }

        /// <summary>
        /// Same pattern as the region fill: a blank country_code leaves CountryCode as it was, and
        /// otherwise the code is mapped to DCountry.
        /// </summary>
        private static void FillTCountry(TCountry country, DataSet data)
        {
            var countryCode = data.GetCellValue(0, 0, "country_code").To<string>();
            if (!string.IsNullOrWhiteSpace(countryCode))
            {
                var countryDCountry = EnumExtensions.GetEnumValueByXmlEnumValue<DCountry?>(countryCode);
                country.CountryCode = countryDCountry;
            }
        }

        /// <summary>
        /// Organization counterpart of the person fill, dispatching on component. Name and Kpp are
        /// shared with the other-subject fill, while params, registration document, address and
        /// previous names are organization-only.
        /// </summary>
        private async Task FillTBasicOrganizationAsync(Protocol parentProtocol, Smev3OutData outData, TBasicOrganization organization, DataSet data, SubjectComponent component,
            CancellationToken cancellationToken)
        {
            if (organization == null)
            {
                return;
            }
            switch (component)
            {
                case SubjectComponent.Name:
                    organization.Name = data.GetCellValue(0, 0, "name").To<string>();
                    break;

                case SubjectComponent.Kpp:
                    organization.KPP = data.GetCellValue(0, 0, "kpp").To<string>();
                    break;

                // GetOrgParams throws for an org_type other than 1 or 2, so this case needs a
                // known organization type in the data.
                case SubjectComponent.OrgParams:
                    organization.NativeForeignParams = GetOrgParams(data);
                    break;

                case SubjectComponent.OrgRegDoc:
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
        /// Builds the registration document when any of its four keys under the subject's
        /// organization path has content; all blank gives null.
        /// </summary>
        private async Task<TDocument> GetOrgRegDocument(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var guid = data.GetCellValue<string>($"{SubjectIndex}.{OtherSubjectValue}.{BasicOrgValue}.{RegDocumentGuid}");
            var docCode = data.GetCellValue<string>($"{SubjectIndex}.{OtherSubjectValue}.{BasicOrgValue}.{RegDocumentCode}");
            var name = data.GetCellValue<string>($"{SubjectIndex}.{OtherSubjectValue}.{BasicOrgValue}.{RegDocumentName}");
            var number = data.GetCellValue<string>($"{SubjectIndex}.{OtherSubjectValue}.{BasicOrgValue}.{RegDocumentNumber}");
            if (string.IsNullOrWhiteSpace(guid)
                && string.IsNullOrWhiteSpace(docCode)
                && string.IsNullOrWhiteSpace(name)
                && string.IsNullOrWhiteSpace(number))
            {
                return null;
            }

            // The document itself is built by GetTDocumentAsync from the whole DataSet, not from a
            // path prefix; the four keys above only decide whether to build it.
            return await GetTDocumentAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Organization address, built like the person address but with the prefix stored in
        /// adrName so the same string serves both the emptiness checks and the GetTAddressesAsync
        /// call.
        /// </summary>
        private async Task<TAddress> GetOrgAdrAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            // Like the person address path, this path carries the SubjectIndex prefix and points
            // to the organisation part of the subject data.
            var adrName = $"{SubjectIndex}.{OtherSubjectValue}.{BasicOrgValue}.{AddressValue}";
            // The sub-keys are appended with '.' separators, giving the same dotted form as the
            // interpolated paths in the person address method.
            var addressValue = data.GetCellValue<string>(adrName + '.' + 
                                                         AddressList + '.' + 
                                                         InoValue);
            var addressCode = data.GetCellValue<string>(adrName + '.' + 
                                                        AddressList + '.' + 
                                                        CodeValue);
            var captionPlace = data.GetCellValue<string>(adrName + '.' + 
                                                         CaptionPlace);
            var regionCode = data.GetCellValue<string>(adrName + '.' + 
                                                       RegionCode);
            if (string.IsNullOrWhiteSpace(addressValue)
                && string.IsNullOrWhiteSpace(addressCode)
                && string.IsNullOrWhiteSpace(captionPlace)
                && string.IsNullOrWhiteSpace(regionCode))
            {
                return null;
            }

            // With one prefix passed, SingleOrDefault yields null for no address and throws if
            // more than one comes back.
            var addresses = await GetTAddressesAsync(parentProtocol, outData, [adrName], cancellationToken).ConfigureAwait(false);
            return addresses.SingleOrDefault();
        }

        /// <summary>
        /// Previous organization names come from the second table, one per row in its name column.
        /// </summary>
        private static List<string> GetOrgPreviousData(DataSet data)
        {
            // A second table with no rows gives null rather than an empty list.
            if (data.Tables[1].Rows.Count == 0)
            {
                return null;
            }

            // Blank names are dropped, so a table whose rows all have empty names yields an empty
            // list, not null.
            return data.Tables[1].Rows
                .Cast<DataRow>()
                .Select(row => row["name"].To<string>())
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .ToList();
        }

        /// <summary>
        /// Определяет <see cref="TBasicOrganization.NativeForeignParams" />
        /// </summary>
        /// <param name="data">Данные таблицы, из котороых будет заполняться <see cref="TBasicOrganization.NativeForeignParams" /></param>
        private static TBaseNativeForeignParams GetOrgParams(DataSet data)
        {
            // org_type selects the parameter shape: 1 builds native params and 2 builds foreign
            // params.
            var orgType = data.GetCellValue(0, 0, "org_type").To<int>();
            var orgParams = new TBaseNativeForeignParams();
            switch (orgType)
            {
                case 1:
                    orgParams.Params = GetNativeOrgParams(data);
                    break;

                case 2:
                    orgParams.Params = GetForeignOrgParams(data);
                    break;

                // Any other org_type value throws, so the caller gets no params object for an
                // unknown type.
                default:
                    throw new Exception();
            }

            return orgParams;
        }

        /// <summary>
        /// Определяет <see cref="TForeignOrgParams" />
        /// </summary>
        /// <param name="data">Данные таблицы, из котороых будет заполняться <see cref="TForeignOrgParams" /></param>
        private static TForeignOrgParams GetForeignOrgParams(DataSet data)
        {
            // Registration number and the kio value are copied as strings, and empty cells are
            // stored as they convert.
            var foreignOrgParams = new TForeignOrgParams
            {
                RegNumber = data.GetCellValue(0, 0, "reg_number").To<string>(),
                Kio = data.GetCellValue(0, 0, "kio").To<string>()
            };

            // RegDate is set only when reg_date holds a date, so an empty cell leaves the default
            // value in place.
            var date = data.GetCellValue(0, 0, "reg_date").To<DateTime?>();
            if (date != null)
            {
                foreignOrgParams.RegDate = date.Value;
            }

            // The foreign country is mapped through the DCountry XML enum only when
            // org_country_code is non-blank; otherwise CountryCode stays unset.
            var foreignCountry = data.GetCellValue(0, 0, "org_country_code").To<string>();
            if (!string.IsNullOrWhiteSpace(foreignCountry))
            {
                foreignOrgParams.CountryCode = EnumExtensions.GetEnumValueByXmlEnumValue<DCountry?>(foreignCountry);
            }

            return foreignOrgParams;
        }

    }
}
