/*
 * Builds the EGRN request's XML subject model from a DataSet of prepared values. The private
 * FillEgrnSubjectAsync first sets contact info, then walks the requested components in order and
 * passes each one to the fill helpers for the base types the subject might be. Helpers that get a
 * null target return at once, so a component that does not fit the subject's type is skipped.
 * Scalar values are read with GetCellValue(0, 0, column), and earlier person data is read from the
 * rows of Tables[2]. Linked addresses and documents are loaded by integer link through
 * GetEgrnAddressAsync and GetDocumentReferAsync, with parentProtocol, outData and the cancellation
 * token passed along.
 */
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnSubject;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Commons_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary.DCountry_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TSubject_v026;
using Allabex.SMEV.XML.Extensions;
using System.Data;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

public partial class EgrnAdapter_v1_2_2 : EgrnAdapter
{
	/// <summary>
	/// Maps the owner-parameter subject kind to the concrete subject type, then loads that type by
	/// its link through the generic GetEgrnSubjectAsync. Each listed kind picks exactly one type
	/// argument, and any other enum value throws UnexpectedValueException rather than returning
	/// null.
	/// </summary>
	private async Task<TSubject> GetEGRNRequestOwnerParamsSubjectAsync(Protocol parentProtocol, Smev3OutData outData, EGRNRequestOwnerParamsSubjectType subjectType, int linkSubject, CancellationToken cancellationToken)
    {
        return subjectType switch
        {
            EGRNRequestOwnerParamsSubjectType.EGRNRequestOwner => await GetEgrnSubjectAsync<TEGRNRequestOwner>(parentProtocol, outData, linkSubject, cancellationToken).ConfigureAwait(false),
            EGRNRequestOwnerParamsSubjectType.EGRNRequestOrganization => await GetEgrnSubjectAsync<TEGRNRequestOrganization>(parentProtocol, outData, linkSubject, cancellationToken).ConfigureAwait(false),
            EGRNRequestOwnerParamsSubjectType.Country => await GetEgrnSubjectAsync<TCountry>(parentProtocol, outData, linkSubject, cancellationToken).ConfigureAwait(false),
            EGRNRequestOwnerParamsSubjectType.RFSubject => await GetEgrnSubjectAsync<TRFSubject>(parentProtocol, outData, linkSubject, cancellationToken).ConfigureAwait(false),
            EGRNRequestOwnerParamsSubjectType.City => await GetEgrnSubjectAsync<TCity>(parentProtocol, outData, linkSubject, cancellationToken).ConfigureAwait(false),
            _ => throw new Utils.Exceptions.UnexpectedValueException(subjectType)
        };
    }

    protected override async Task FillEgrnSubjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, ISubject subject, IEnumerable<SubjectComponent> components, CancellationToken cancellationToken)
    {
        // A direct cast, so a subject that is not a TSubject throws InvalidCastException here,
        // before any data is read.
        var currentSubject = (TSubject)subject;

        await FillEgrnSubjectAsync(parentProtocol, outData, data, currentSubject, components, cancellationToken).ConfigureAwait(false);
    }

    private async Task FillEgrnSubjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, TSubject subject, IEnumerable<SubjectComponent> components, CancellationToken cancellationToken)
    {
        // These `as` casts yield null when the subject is not of that base type.
        // FillTBasicOrganizationAsync, FillTBasicPersonAsync and FillTBasicOtherSubject are handed
        // these possibly-null references, and the latter two return at once on null.
        var basicOrganization = subject as TBasicOrganization;
        var basicOtherSubject = subject as TBasicOtherSubject;
        var basicPerson = subject as TBasicPerson;

        // Contact info is filled for every subject, even when the component list is empty, and it
        // is set before any component is handled.
        subject.ContactInfo = await GetContactInfoAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);

        // Components are handled in the order given. A component listed twice is filled twice, and
        // the async ones load their linked data again. Components with no case below are ignored.
        foreach (var component in components)
        {
            switch (component)
            {
                // Name is passed to the organization, city and other-subject fillers. Only the
                // ones whose target matches the subject's actual type write anything, so the same
                // component fits several subject kinds.
                case SubjectComponent.Name:
                    await FillTBasicOrganizationAsync(parentProtocol, outData, basicOrganization, data, component, cancellationToken).ConfigureAwait(false);
                    // Cast inline because TCity is needed only for Name. A non-city subject gives
                    // null, which FillTCity skips.
                    FillTCity(subject as TCity, data);
                    FillTBasicOtherSubject(basicOtherSubject, data, component);
                    break;

                // Kpp, like Name, goes to both the organization and the other-subject fillers,
                // while the cases that follow go to only one of them.
                case SubjectComponent.Kpp:
                    await FillTBasicOrganizationAsync(parentProtocol, outData, basicOrganization, data, component, cancellationToken).ConfigureAwait(false);
                    FillTBasicOtherSubject(basicOtherSubject, data, component);
                    break;

                case SubjectComponent.OrgParams:
                case SubjectComponent.OrgRegDoc:
                case SubjectComponent.OrgAdr:
                case SubjectComponent.OrgPreviousData:
                    await FillTBasicOrganizationAsync(parentProtocol, outData, basicOrganization, data, component, cancellationToken).ConfigureAwait(false);
                    break;

                case SubjectComponent.Ogrn:
                    FillTBasicOtherSubject(basicOtherSubject, data, component);
                    break;

                case SubjectComponent.OrgInn:
                    FillTBasicOtherSubject(basicOtherSubject, data, component);
                    break;

                case SubjectComponent.RegDate:
                    FillTBasicOtherSubject(basicOtherSubject, data, component);
                    break;

                case SubjectComponent.Fio:
                    await FillTBasicPersonAsync(parentProtocol, outData, basicPerson, data, component, cancellationToken).ConfigureAwait(false);
                    break;

                case SubjectComponent.Sex:
                    await FillTBasicPersonAsync(parentProtocol, outData, basicPerson, data, component, cancellationToken).ConfigureAwait(false);
                    break;

                case SubjectComponent.BirthDate:
                    await FillTBasicPersonAsync(parentProtocol, outData, basicPerson, data, component, cancellationToken).ConfigureAwait(false);
                    break;

                case SubjectComponent.BirthPlace:
                    await FillTBasicPersonAsync(parentProtocol, outData, basicPerson, data, component, cancellationToken).ConfigureAwait(false);
                    break;

                case SubjectComponent.PersonDoc:
                    await FillTBasicPersonAsync(parentProtocol, outData, basicPerson, data, component, cancellationToken).ConfigureAwait(false);
                    break;

                case SubjectComponent.PersonAdr:
                    await FillTBasicPersonAsync(parentProtocol, outData, basicPerson, data, component, cancellationToken).ConfigureAwait(false);
                    break;

                case SubjectComponent.Citizenship:
                    await FillTBasicPersonAsync(parentProtocol, outData, basicPerson, data, component, cancellationToken).ConfigureAwait(false);
                    break;

                case SubjectComponent.Snils:
                    await FillTBasicPersonAsync(parentProtocol, outData, basicPerson, data, component, cancellationToken).ConfigureAwait(false);
                    break;

                case SubjectComponent.PersonInn:
                    await FillTBasicPersonAsync(parentProtocol, outData, basicPerson, data, component, cancellationToken).ConfigureAwait(false);
                    break;

                case SubjectComponent.PersonPreviousData:
                    await FillTBasicPersonAsync(parentProtocol, outData, basicPerson, data, component, cancellationToken).ConfigureAwait(false);
                    break;

                // Registrator, Country and Subject use direct casts, not `as`. Asking for one of
                // these components on a subject of a different type throws InvalidCastException
                // instead of being skipped.
                case SubjectComponent.Registrator:
                    var structRegistrar = (TStructRegistrar)subject;
                    FillTStructRegistrar(structRegistrar, data);
                    break;

                case SubjectComponent.Country:
                    var country = (TCountry)subject;
                    FillTCountry(country, data);
                    break;

                case SubjectComponent.Subject:
                    var rfSubject = (TRFSubject)subject;
                    FillTRFSubject(rfSubject, data);
                    break;
            }
        }
    }

    /// <summary>
    /// Copies the registrar's login, appointment and department as strings. The role is taken from
    /// role_type through GetRole, which throws when that value is missing.
    /// </summary>
    private static void FillTStructRegistrar(TStructRegistrar structRegistrar, DataSet data)
    {
        structRegistrar.Login = data.GetCellValue(0, 0, "login").To<string>();
        structRegistrar.Appointment = data.GetCellValue(0, 0, "appointment").To<string>();
        structRegistrar.Department = data.GetCellValue(0, 0, "department").To<string>();
        structRegistrar.Role = GetRole(data);
    }

    /// <summary>
    /// Turns the numeric role_type into a DRole by prefixing "0" and looking the result up as an
    /// XML enum value. For example, role_type 5 gives "05", and 12 gives "012". A null role_type
    /// throws a plain Exception.
    /// </summary>
    private static DRole? GetRole(DataSet data)
    {
        var rt = data.GetCellValue(0, 0, "role_type").To<int?>();
        if (rt == null)
        {
            throw new Exception();
        }

        var role = $"0{rt}".GetEnumValueByXmlEnumValue<DRole?>();

        return role;
    }

    /// <summary>
    /// Returns without changes when the subject is not a person. Each component writes only its own
    /// group of fields, so fields for components not requested keep their current values.
    /// </summary>
    private async Task FillTBasicPersonAsync(Protocol parentProtocol, Smev3OutData outData, TBasicPerson basicPerson, DataSet data, SubjectComponent component, CancellationToken cancellationToken)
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
                // When birth_date is null, BirthDate is not assigned and keeps whatever value it
                // already had.
                var birthDate = data.GetCellValue(0, 0, "birth_date").To<DateTime?>();
                if (birthDate != null)
                {
                    basicPerson.BirthDate = birthDate.Value;
                }
                break;

            case SubjectComponent.BirthPlace:
                basicPerson.BirthPlace = data.GetCellValue(0, 0, "birth_place").To<string>();
                break;

            case SubjectComponent.Sex:
                basicPerson.Gender = GetGender(data);
                break;

            case SubjectComponent.PersonDoc:
                // Null when link_person_doc is empty, so the document reference is cleared, not
                // kept.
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
                basicPerson.PreviousData = await GetBasicPersonPreviousDataAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
                break;
        }
    }

    /// <summary>
    /// Returns null when link_person_address is empty. Otherwise it loads the address as a
    /// TPersonAddress. LivingAddress is set to true only when living_address is true, and a false
    /// or null value leaves the loaded address as it is.
    /// </summary>
    private async Task<TPersonAddress> GetPersonAddressAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
    {
        var linkPersonAddress = data.GetCellValue(0, 0, "link_person_address").To<int?>();
        if (linkPersonAddress != null)
        {
            var address = await GetEgrnAddressAsync<TPersonAddress>(parentProtocol, outData, linkPersonAddress.Value, cancellationToken).ConfigureAwait(false);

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
    /// Returns null when link_person_doc is empty. Otherwise it resolves the link into a
    /// TDocumentRefer whose restricted document type is TIdDocumentRestr.
    /// </summary>
    private async Task<TDocumentRefer> GetPersonDocAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
    {
        var linkPersonDoc = data.GetCellValue(0, 0, "link_person_doc").To<int?>();
        if (linkPersonDoc != null)
        {
            var documentRefer = await GetDocumentReferAsync<TDocumentRefer, TIdDocumentRestr>(parentProtocol, outData, linkPersonDoc.Value, cancellationToken).ConfigureAwait(false);
            return documentRefer;
        }

        return null;
    }

    /// <summary>
    /// Collects earlier names, addresses and identity documents from the rows of Tables[2], so the
    /// DataSet must hold at least three tables. An empty table gives null. Rows whose data_type is
    /// not 1, 2 or 3 are skipped. If only such rows exist, the result is a non-null object with all
    /// three lists null.
    /// </summary>
    private async Task<TBasicPersonPreviousData> GetBasicPersonPreviousDataAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
    {
        if (data.Tables[2].Rows.Count == 0)
        {
            return null;
        }

        // The lists start empty so rows can be added in any order, and each list is set to null
        // afterwards if nothing was added to it.
        var previousData = new TBasicPersonPreviousData
        {
            Fio = new List<TFIO>(),
            Address = new List<TAddress>(),
            IDDocumentRef = new List<TDocumentRefer>()
        };

        foreach (DataRow row in data.Tables[2].Rows)
        {
            var dataType = row["data_type"].To<int>();
            // Example: rows with data_type 1, 1 and 3 (link_doc set) give two Fio entries, one
            // document reference, and Address set to null.
            switch (dataType)
            {
                case 1:
                    var fio = new TFIO
                    {
                        Surname = row["fm"].To<string>(),
                        Firstname = row["im"].To<string>(),
                        Patronymic = row["ot"].To<string>()
                    };
                    previousData.Fio.Add(fio);
                    break;

                case 2:
                    // A type-2 row with an empty link_address adds nothing, and the same holds for
                    // a type-3 row with an empty link_doc.
                    var linkAddress = row["link_address"].To<int?>();
                    if (linkAddress != null)
                    {
                        var address = await GetEgrnAddressAsync<TAddress>(parentProtocol, outData, linkAddress.Value, cancellationToken).ConfigureAwait(false);
                        previousData.Address.Add(address);
                    }
                    break;

                case 3:
                    var linkDoc = row["link_doc"].To<int?>();
                    if (linkDoc != null)
                    {
                        var documentRefer = await GetDocumentReferAsync<TDocumentRefer, TIdDocumentRestr>(parentProtocol, outData, linkDoc.Value, cancellationToken).ConfigureAwait(false);
                        previousData.IDDocumentRef.Add(documentRefer);
                    }
                    break;
            }
        }

        // An empty list is replaced by null, so the result never holds an empty collection.
        if (previousData.Fio.Count == 0)
        {
            previousData.Fio = null;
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
    /// Returns null when there is no country code and without_citizenship is not true. When
    /// without_citizenship is true, Item becomes true and the country code is ignored, even if one
    /// is present. Otherwise Item holds the code looked up as a DCountry XML enum value.
    /// </summary>
    private static TCitizenship GetCitizenship(DataSet data)
    {
        var countryCode = data.GetCellValue(0, 0, "citizenship_country_code").To<string>();
        var withoutCitizenship = data.GetCellValue(0, 0, "without_citizenship").To<bool?>();

        // Whitespace-only country codes count as absent here and in the branch below.
        if (!string.IsNullOrWhiteSpace(countryCode) || (withoutCitizenship != null && withoutCitizenship.Value))
        {
            var citizenship = new TCitizenship();

            if (withoutCitizenship != null && withoutCitizenship.Value)
            {
                citizenship.Item = true;
            }
            else if (!string.IsNullOrWhiteSpace(countryCode))
            {
                var cc = countryCode.GetEnumValueByXmlEnumValue<DCountry?>();
                citizenship.Item = cc;
            }

            return citizenship;
        }

        return null;
    }

    /// <summary>
    /// Returns null when sex is empty. Values 1 and 2 map to SGender.Item1 and Item2, and any other
    /// number throws instead of being dropped.
    /// </summary>
    private static SGender? GetGender(DataSet data)
    {
        var gender = data.GetCellValue(0, 0, "sex").To<int?>();
        if (gender != null)
        {
            return gender switch
            {
                1 => SGender.Item1, // Исходя из xsd-схем и аннотации к ним мужской пол '1', женский - '2'
                2 => SGender.Item2,
                _ => throw new Utils.Exceptions.UnexpectedValueException(gender),
            };
        }

        return null;
    }

    /// <summary>
    /// Returns without changes when the subject is not a TBasicOtherSubject. Each component sets
    /// one field from its own column, and components not listed here leave the subject untouched.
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

            case SubjectComponent.RegDate:
                // When reg_date is null, RegDate is not assigned and keeps its current value.
                var regDate = data.GetCellValue(0, 0, "reg_date").To<DateTime?>();
                if (regDate != null)
                {
                    basicOtherSubject.RegDate = regDate.Value;
                }
                break;
        }
    }

    /// <summary>
    /// Only the city's Name is set, taken from the mo_name column. A null city is skipped so the
    /// Name dispatch can pass any subject.
    /// </summary>
    private static void FillTCity(TCity? city, DataSet data)
    {
        if (city == null)
        {
            return;
        }

        city.Name = data.GetCellValue(0, 0, "mo_name").To<string>();
    }
}
