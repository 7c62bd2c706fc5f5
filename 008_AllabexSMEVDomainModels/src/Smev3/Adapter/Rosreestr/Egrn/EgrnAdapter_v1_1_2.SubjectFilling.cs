/*
 * Builds the EGRN v1.1.2 subject part of a request from DataSet query results: persons,
 * organizations, other subjects, registrars, countries, Russian regions and cities.
 * GetEGRNRequestOwnerParamsAsync picks the concrete subject class from an enum and wraps the
 * result in the owner-params element. The base class reaches this code through the
 * FillEgrnSubjectAsync override, which first sets contact info and then applies each requested
 * SubjectComponent in the given order. Each component goes to a filler that sets only its own
 * properties. Single values come from GetCellValue(0, 0, column) lookups, while earlier person
 * data is read row by row from Tables[2]. Linked addresses and documents are loaded asynchronously
 * through their link ids.
 */
using Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn.Commons;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Commons_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.ConstructionObject_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.ConstructionObject_v0_1.COConstructionDoc11;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DCountry_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DCurrency_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DOwnershipTypeExistence_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DRegionsRF_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DRestrictionSubtype_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DRestrictionType_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DTypeDoc_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.EgrnSubject;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.EgrnTextSections_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.ExtractAbout_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.ExtractAbout_v0_1.EAAppliedFile21;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18.REGRNBuildingParams18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18.REGRNContourP18Params;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18.REGRNCoUnionObjectParams18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18.REGRNGroupEstatesParams18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18.REGRNGroupEstatesPartsParams18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18.REGRNObjectOksParams18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18.REGRNObjectOksPartsParams;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18.REGRNPropertyAssignParams18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18.REGRNPropertyGroupParams18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18.RequestEGRN;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Smev2;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Track;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TRestrictionEncumbrance_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TRestrictionStructRegistrar;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TRight_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TTransactionInfo_v0_1;
using Allabex.SMEV.XML.Data.XML.SMEV3._02._12.Directory.Message;
using Allabex.SMEV.XML.Extensions;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System;
using System.Diagnostics.CodeAnalysis;
using EgrnEstateObjectType = Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn.Commons.EgrnEstateObjectType;
using Allabex.SMEV.Utils.Exceptions;
using System.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TActualizationType_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TEGRNSP_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18.REGRNIPUsersParams;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TRestrictionArrestToTF_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TEGRNSZ_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TElementLocationResult_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TElementLocationResult_v0_1.ELRAssignationResult_v0_1;
using Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TEGRNElements_v0_1;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public partial class EgrnAdapter_v1_1_2 : EgrnAdapter
    {
        /// <summary>
        /// The subject itself is built by GetEGRNRequestOwnerParamsSubjectAsync. This method only
        /// places it in Item, so Item holds whichever TSubject subclass the subjectType selected.
        /// </summary>
        private async Task<TEGRNRequestOwnerParams> GetEGRNRequestOwnerParamsAsync(Protocol parentProtocol, Smev3OutData outData, EGRNRequestOwnerParamsSubjectType subjectType, int linkSubject, CancellationToken cancellationToken)
        {
            return new TEGRNRequestOwnerParams
            {
                Item = await GetEGRNRequestOwnerParamsSubjectAsync(parentProtocol, outData, subjectType, linkSubject, cancellationToken).ConfigureAwait(continueOnCapturedContext: false)
            };
        }

        /// <summary>
        /// Maps each of the five handled subjectType values to the matching TSubject subclass and
        /// lets GetEgrnSubjectAsync build it from linkSubject. Any other value, including a newly
        /// added enum member, throws UnexpectedValueException, so a new member needs its own case
        /// here.
        /// </summary>
        private async Task<TSubject> GetEGRNRequestOwnerParamsSubjectAsync(Protocol parentProtocol, Smev3OutData outData, EGRNRequestOwnerParamsSubjectType subjectType, int linkSubject, CancellationToken cancellationToken)
        {
            switch (subjectType)
            {
                case EGRNRequestOwnerParamsSubjectType.EGRNRequestOwner:
                    return await GetEgrnSubjectAsync<TEGRNRequestOwner>(parentProtocol, outData, linkSubject, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                case EGRNRequestOwnerParamsSubjectType.EGRNRequestOrganization:
                    return await GetEgrnSubjectAsync<TEGRNRequestOrganization>(parentProtocol, outData, linkSubject, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                case EGRNRequestOwnerParamsSubjectType.Country:
                    return await (GetEgrnSubjectAsync<TCountry>(parentProtocol, outData, linkSubject, cancellationToken)).ConfigureAwait(continueOnCapturedContext: false);
                case EGRNRequestOwnerParamsSubjectType.RFSubject:
                    return await (GetEgrnSubjectAsync<TRFSubject>(parentProtocol, outData, linkSubject, cancellationToken)).ConfigureAwait(continueOnCapturedContext: false);
                case EGRNRequestOwnerParamsSubjectType.City:
                    return await (GetEgrnSubjectAsync<TCity>(parentProtocol, outData, linkSubject, cancellationToken)).ConfigureAwait(continueOnCapturedContext: false);
                default:
                    throw new UnexpectedValueException(subjectType);
            }
        }

        /// <summary>
        /// Bridges the base-class ISubject signature to the typed overload below. The cast is a
        /// hard cast, so a subject that is not a TSubject throws InvalidCastException before any
        /// filling happens.
        /// </summary>
        protected override async Task FillEgrnSubjectAsync(Protocol parentProtocol, Smev3OutData outData, System.Data.DataSet data, Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnSubject.ISubject subject, IEnumerable<SubjectComponent> components, CancellationToken cancellationToken)
        {
            var subject2 = (TSubject)subject;
            await FillEgrnSubjectAsync(parentProtocol, outData, data, subject2, components, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Applies components in the order given, and a repeated component simply runs its filler
        /// again, overwriting the earlier values. Components with no case here are ignored. If
        /// components is empty, only the contact info is set.
        /// </summary>
        private async Task FillEgrnSubjectAsync(Protocol parentProtocol, Smev3OutData outData, System.Data.DataSet data, TSubject subject, IEnumerable<SubjectComponent> components, CancellationToken cancellationToken)
        {
            // These as-casts give null when the subject is not of that kind. The fillers receive
            // the null and must tolerate it. FillTBasicPersonAsync does this by returning early,
            // so person components on an organization subject are skipped without error.
            var basicOrganization = subject as TBasicOrganization;
            var basicOtherSubject = subject as TBasicOtherSubject;
            var basicPerson = subject as TBasicPerson;
            // Contact info is assigned for every subject kind, before and independent of the
            // component list.
            subject.ContactInfo = await GetContactInfoAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            foreach (var component in components)
            {
                switch (component)
                {
                    // Name is shared by several subject kinds. All three fillers are called, and
                    // each gets either the matching typed reference or null, leaving it to the
                    // filler to act only on its own kind.
                    case SubjectComponent.Name:
                        await FillTBasicOrganizationAsync(parentProtocol, outData, basicOrganization, data, component, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                        FillTCity(subject as TCity, data);
                        FillTBasicOtherSubject(basicOtherSubject, data, component);
                        break;
                    // Kpp goes to both the organization and the other-subject fillers, like Name,
                    // but not to the city filler.
                    case SubjectComponent.Kpp:
                        await FillTBasicOrganizationAsync(parentProtocol, outData, basicOrganization, data, component, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                        FillTBasicOtherSubject(basicOtherSubject, data, component);
                        break;
                    // These four components concern only organizations, so only the organization
                    // filler runs for them.
                    case SubjectComponent.OrgParams:
                    case SubjectComponent.OrgRegDoc:
                    case SubjectComponent.OrgAdr:
                    case SubjectComponent.OrgPreviousData:
                        await FillTBasicOrganizationAsync(parentProtocol, outData, basicOrganization, data, component, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                        break;
                    // Ogrn, OrgInn and RegDate are sent only to the other-subject filler, not to
                    // the organization filler.
                    case SubjectComponent.Ogrn:
                        FillTBasicOtherSubject(basicOtherSubject, data, component);
                        break;
                    case SubjectComponent.OrgInn:
                        FillTBasicOtherSubject(basicOtherSubject, data, component);
                        break;
                    case SubjectComponent.RegDate:
                        FillTBasicOtherSubject(basicOtherSubject, data, component);
                        break;
                    // All person components go through one filler, which switches on the component
                    // again to pick the property to set.
                    case SubjectComponent.Fio:
                    case SubjectComponent.Sex:
                    case SubjectComponent.BirthDate:
                    case SubjectComponent.BirthPlace:
                    case SubjectComponent.PersonDoc:
                    case SubjectComponent.PersonAdr:
                    case SubjectComponent.Citizenship:
                    case SubjectComponent.Snils:
                    case SubjectComponent.PersonInn:
                    case SubjectComponent.PersonPreviousData:
                        await FillTBasicPersonAsync(parentProtocol, outData, basicPerson, data, component, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                        break;
                    // Unlike the as-casts above, Registrator, Country and Subject use hard casts.
                    // A mismatch between the component and the subject's real type therefore
                    // throws InvalidCastException instead of being skipped.
                    case SubjectComponent.Registrator:
                        {
                            var structRegistrar = (TStructRegistrar)subject;
                            FillTStructRegistrar(structRegistrar, data);
                            break;
                        }
                    case SubjectComponent.Country:
                        {
                            var country = (TCountry)subject;
                            FillTCountry(country, data);
                            break;
                        }
                    case SubjectComponent.Subject:
                        {
                            var rfSubject = (TRFSubject)subject;
                            FillTRFSubject(rfSubject, data);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Login, appointment and department are copied as strings, and a missing value gives
        /// whatever To&lt;string&gt; returns for it. The role is mandatory: GetRole throws when
        /// role_type is absent, so the registrar data must carry it.
        /// </summary>
        private static void FillTStructRegistrar(TStructRegistrar structRegistrar, System.Data.DataSet data)
        {
            structRegistrar.Login = data.GetCellValue(0, 0, "login").To<string>();
            structRegistrar.Appointment = data.GetCellValue(0, 0, "appointment").To<string>();
            structRegistrar.Department = data.GetCellValue(0, 0, "department").To<string>();
            structRegistrar.Role = GetRole(data);
        }

        private static DRole? GetRole(System.Data.DataSet data)
        {
            // role_type is read as a number, which drops any leading zero present in the stored
            // value.
            var roleType = data.GetCellValue(0, 0, "role_type").To<int?>();
            if (roleType != null)
            {
                // The number is turned back into the zero-prefixed XML enum text before the
                // lookup. For example, role_type 1 becomes "01", but 12 becomes "012", so
                // two-digit values only match an enum entry whose XML value has that form.
                return $"0{roleType}".GetEnumValueByXmlEnumValue<DRole?>();
            }
            // A missing role_type raises a bare Exception with no message rather than leaving Role
            // unset.
            throw new Exception();
        }

        /// <summary>
        /// Returns at once when the subject is not a TBasicPerson, which is how person components
        /// on other subject kinds are ignored. Each component sets only its own properties, so
        /// several calls build up one person.
        /// </summary>
        private async Task FillTBasicPersonAsync(Protocol parentProtocol, Smev3OutData outData, TBasicPerson basicPerson, System.Data.DataSet data, SubjectComponent component, CancellationToken cancellationToken)
        {
            if (basicPerson == null)
            {
                return;
            }
            switch (component)
            {
                case SubjectComponent.Fio:
                    // The surname, first name and patronymic come from the columns fm, im and ot.
                    basicPerson.Surname = data.GetCellValue(0, 0, "fm").To<string>();
                    basicPerson.Firstname = data.GetCellValue(0, 0, "im").To<string>();
                    basicPerson.Patronymic = data.GetCellValue(0, 0, "ot").To<string>();
                    break;
                case SubjectComponent.BirthDate:
                    // BirthDate is assigned only when a value is present. With a null birth_date
                    // the property keeps its current value and is not cleared.
                    var birthDate = data.GetCellValue(0, 0, "birth_date").To<DateTime?>();
                    if (birthDate.HasValue)
                    {
                        basicPerson.BirthDate = birthDate.Value;
                    }
                    break;
                case SubjectComponent.BirthPlace:
                    basicPerson.BirthPlace = data.GetCellValue(0, 0, "birth_place").To<string>();
                    break;
                case SubjectComponent.Sex:
                    // GetGender throws for any sex code other than 1 or 2, so a bad code stops the
                    // whole subject fill.
                    basicPerson.Gender = GetGender(data);
                    break;
                case SubjectComponent.PersonDoc:
                    // Null when link_person_doc is empty. Otherwise this is the document loaded
                    // through that link.
                    basicPerson.IDDocumentRef = await GetPersonDocAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    break;
                case SubjectComponent.PersonAdr:
                    // Null when link_person_address is empty, so a person without a linked address
                    // gets no Address element.
                    basicPerson.Address = await GetPersonAddressAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    break;
                case SubjectComponent.Citizenship:
                    // Null when neither a country code nor the without-citizenship flag is set.
                    basicPerson.Citizenship = GetCitizenship(data);
                    break;
                case SubjectComponent.Snils:
                    basicPerson.SNILS = data.GetCellValue(0, 0, "snils").To<string>();
                    break;
                case SubjectComponent.PersonInn:
                    basicPerson.INN = data.GetCellValue(0, 0, "person_inn").To<string>();
                    break;
                case SubjectComponent.PersonPreviousData:
                    // Built from Tables[2] rather than the single-value cells the other components
                    // use.
                    basicPerson.PreviousData = await GetBasicPersonPreviousDataAsync(parentProtocol, outData, data, cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false);
                    break;
            }
        }

        /// <summary>
        /// Loads the address linked by link_person_address and, when living_address is true, marks
        /// it as the living address. The flag is only ever set to true here, never to false. When
        /// the link is null, the method returns null without reading living_address.
        /// </summary>
        private async Task<TPersonAddress> GetPersonAddressAsync(Protocol parentProtocol, Smev3OutData outData, System.Data.DataSet data, CancellationToken cancellationToken)
        {
            var linkPersonAddress = data.GetCellValue(0, 0, "link_person_address").To<int?>();
            if (linkPersonAddress != null)
            {
                var address = await GetEgrnAddressAsync<TPersonAddress>(parentProtocol, outData, linkPersonAddress.Value, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                var livingAddress = data.GetCellValue(0, 0, "living_address").To<bool?>();
                if (livingAddress != null && livingAddress.Value)
                {
                    address.LivingAddress = true;
                }
                return address;
            }
            return null;
        }

        /// <summary>
        /// Resolves link_person_doc into a document reference of type TDocumentRefer, loaded
        /// through GetDocumentReferAsync with TIdDocumentRestr. It returns null when the link is
        /// missing.
        /// </summary>
        private async Task<TDocumentRefer> GetPersonDocAsync(Protocol parentProtocol, Smev3OutData outData, System.Data.DataSet data, CancellationToken cancellationToken)
        {
            var linkPersonDoc = data.GetCellValue(0, 0, "link_person_doc").To<int?>();
            if (linkPersonDoc != null)
            {
                var documentRefer = await GetDocumentReferAsync<TDocumentRefer, TIdDocumentRestr>(parentProtocol, outData, linkPersonDoc.Value, cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);
                return documentRefer;
            }
            return null;
        }

        /// <summary>
        /// An empty Tables[2] means the person has no earlier data, and the method returns null
        /// instead of an empty object.
        /// </summary>
        private async Task<TBasicPersonPreviousData> GetBasicPersonPreviousDataAsync(Protocol parentProtocol, Smev3OutData outData, System.Data.DataSet data, CancellationToken cancellationToken)
        {
            if (data.Tables[2].Rows.Count == 0)
            {
                return null;
            }
            // The three lists start empty so rows can be appended in any order. Lists that stay
            // empty are set to null further down.
            var previousData = new TBasicPersonPreviousData
            {
                FIO = new List<TFIO>(),
                Address = new List<TAddress>(),
                IDDocumentRef = new List<TDocumentRefer>()
            };
            foreach (DataRow row in data.Tables[2].Rows.Cast<DataRow>())
            {
                // data_type selects what a row holds: 1 is a former name, 2 a former address by
                // link_address, 3 a former identity document by link_doc. Rows with any other
                // data_type are skipped.
                var dataType = row["data_type"].To<int>();
                switch (dataType)
                {
                    case 1:
                        {
                            var fio = new TFIO
                            {
                                Surname = row["fm"].To<string>(),
                                Firstname = row["im"].To<string>(),
                                Patronymic = row["ot"].To<string>()
                            };
                            previousData.FIO.Add(fio);
                            break;
                        }
                    case 2:
                        {
                            // A type-2 row whose link_address is null adds nothing, so the number
                            // of addresses can be lower than the number of type-2 rows.
                            var linkAddress = row["link_address"].To<int?>();
                            if (linkAddress != null)
                            {
                                var address = await GetEgrnAddressAsync<TAddress>(parentProtocol, outData, linkAddress.Value, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                                previousData.Address.Add(address);
                            }
                            break;
                        }
                    case 3:
                        {
                            // Likewise, a type-3 row without link_doc is skipped, and the
                            // documents are loaded one at a time in row order.
                            var linkDoc = row["link_doc"].To<int?>();
                            if (linkDoc != null)
                            {
                                var documentRefer = await GetDocumentReferAsync<TDocumentRefer, TIdDocumentRestr>(parentProtocol, outData, linkDoc.Value, cancellationToken)
                                    .ConfigureAwait(continueOnCapturedContext: false);
                                previousData.IDDocumentRef.Add(documentRefer);
                            }
                            break;
                        }
                }
            }
            // Lists that stayed empty become null. For example, rows with data_types 1, 1 and 3,
            // where the type-3 row has a null link_doc, give two FIO entries with Address and
            // IDDocumentRef set to null. If every row has an unknown type, the result is a
            // non-null object with all three lists null.
            if (previousData.FIO.Count == 0)
            {
                previousData.FIO = null;
            }
            if (previousData.Address.Count == 0)
            {
                previousData.Address = null;
            }
            if (previousData.IDDocumentRef.Count == 0)
            {
                previousData.IDDocumentRef = null;
            }
            return previousData;
        }

        /// <summary>
        /// Item carries either the flag true, for a person without citizenship, or a DCountry value
        /// parsed from the country code.
        /// </summary>
        private static TCitizenship GetCitizenship(System.Data.DataSet data)
        {
            var citizenshipCountryCode = data.GetCellValue(0, 0, "citizenship_country_code").To<string>();
            var withoutCitizenship = data.GetCellValue(0, 0, "without_citizenship").To<bool?>();
            // A citizenship element is created only if at least one source is present: a non-blank
            // country code or without_citizenship set to true. Otherwise the method returns null.
            if (!string.IsNullOrWhiteSpace(citizenshipCountryCode) || (withoutCitizenship.HasValue && withoutCitizenship.Value))
            {
                var citizenship = new TCitizenship();
                // When both are present, the without-citizenship flag wins and the country code is
                // ignored.
                if (withoutCitizenship.HasValue && withoutCitizenship.Value)
                {
                    citizenship.Item = true;
                }
                else if (!string.IsNullOrWhiteSpace(citizenshipCountryCode))
                {
                    // The code is matched against the XML enum values of DCountry and stored as a
                    // nullable DCountry in Item.
                    var country = citizenshipCountryCode.GetEnumValueByXmlEnumValue<DCountry?>();
                    citizenship.Item = country;
                }
                return citizenship;
            }
            return null;
        }

        /// <summary>
        /// A null sex column gives null, so no gender is set. Code 1 maps to Male and 2 to Female.
        /// </summary>
        private static SGender? GetGender(System.Data.DataSet data)
        {
            var sex = data.GetCellValue(0, 0, "sex").To<int?>();
            if (sex != null)
            {
                // Any other non-null code, such as 0 or 3, throws UnexpectedValueException instead
                // of falling back to null.
                var gender = sex switch
                {
                    1 => SGender.Male,
                    2 => SGender.Female,
                    _ => throw new UnexpectedValueException(sex),
                };
                return gender;
            }
            return null;
        }
    }
}
