/*
 * Builds the pieces of an EGRN version 1.1.2 request from a DataSet: a zone area action, a
 * persons-by-objects query with its period, and the declarant with subject, representative and
 * notary. Every scalar value is read by column name at cell coordinates (0, 0) and converted with
 * To<T>(); linked records such as documents, subjects and representatives are then loaded
 * asynchronously through shared helpers by integer link ids. The area builder reports missing
 * required fields through Check on outData and returns null once outData has errors. Unknown type
 * codes for the person period or the declarant throw instead of being recorded. The class also
 * supplies the subject XSD and the XmlSubjectType-to-class map used for this schema version.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Caches;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainObjects.XML;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.WS.DTO.OutData.Smev3;
using File = MKS.Docs.File;
using Allabex.SMEV.WS.DTO.OutData;
using System.Data.Common;
using Allabex.SMEV.WS.DTO.OutData.Smev3.Attachment;
using Allabex.SMEV.DomainModels.OutData.Smev3.Factory.File;
using Allabex.EOD.Core.Models;
using Allabex.SMEV.DomainObjects.OutData.Smev3.SmevElements;
using Allabex.SMEV.DomainModels.OutData.Smev._3.Factory.SmevElements;
using Allabex.SMEV.Common.Extensions;
using Allabex.SMEV.Common.Mapping.Smev.OutData;
using Allabex.SMEV.DomainObjects.OutData.Smev3.Factory;
using Allabex.SMEV.DomainObjects.OutData.Smev._3.Factory.Common;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnSubject;
using Allabex.SMEV.XML.Extensions;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DDocumentSign_v0_2;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DBenefitCategory_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DTerzone_v0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging.Abstractions;
using Allabex.Utilities;
using Allabex.SMEV.Utils.TypeLoaders;
using Allabex.Core.Data.Tools.Accessors;
using Allabex.SMEV.DomainObjects.Request;
using Allabex.SMEV.DomainObjects.OutData.Tools;
using Allabex.DBClient.ClientM;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DPresence_v0_1;
using Allabex.SMEV.DomainModels.CommonLib;
using Allabex.SMEV.DomainModels.CommonLib.Factories;
using Allabex.SMEV.DomainModels.CommonLib.Validators;
using Allabex.SMEV.XML._2018_05_01.Commons;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequestEGRN;
using Allabex.SMEV.Utils.Extensions.Convert;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DRealtyObjectType_v0_4;
using EgrnPeriodType = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequestEGRN.PeriodType;
using RequestPeriodType = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18.PeriodType;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    /// <summary>
    /// Адаптер запроса сведений ЕГРН версии 1.1.2.
    /// </summary>
    public partial class EgrnAdapter_v1_1_2 : EgrnAdapter
    {
        /// <summary>
        /// Получает информацию о запроси к зоне.
        /// </summary>
        /// <param name="parentProtocol">Протокол запроса</param>
        /// <param name="outData">Исходящий запрос</param>
        /// <param name="data">Данные из СИО.</param>
        /// <param name="cancellationToken">Токен отмены задачи.</param>
        private async Task<TExtractAreaAction> GetTExtractAreaActionAsync(Protocol parentProtocol,
                                                                          Smev3OutData outData,
                                                                          DataSet data,
                                                                          CancellationToken cancellationToken)
        {
            // The zone code arrives as a string holding an XML enum value and is mapped onto a
            // nullable DTerzone; it is not among the checked fields below, so a zone can be built
            // without a code.
            var codeZone = data.GetCellValue(0, 0, "code_zone_code").To<string>().GetEnumValueByXmlEnumValue<DTerzone?>();

            // All five designation values are copied straight from their columns with no
            // validation, so empty columns pass through as empty or null properties.
            var zone = new TIndividualDesignation
            {
                CodeZone = codeZone,
                CodeZoneDoc = data.GetCellValue(0, 0, "code_zone_doc").To<string>(),
                Index = data.GetCellValue(0, 0, "zone_index").To<string>(),
                NumberZone = data.GetCellValue(0, 0, "zone_num").To<string>(),
                Other = data.GetCellValue(0, 0, "zone_other").To<string>()
            };

            // The registry number, border type and legal-act link are the fields that the checks
            // below treat as required.
            var areaNum = data.GetCellValue(0, 0, "area_num").To<string>();
            var borderType = data.GetCellValue(0, 0, "border_type_code").To<string>().GetEnumValueByXmlEnumValue<TAreaBorderType?>();
            var linkZoneLegalAct = data.GetCellValue(0, 0, "link_zone_legal_act").To<int>();
            // The legal-act document is fetched by its link id before any validation runs, so the
            // lookup happens even when other required fields are missing; a null result is what
            // the third check reports.
            var legalAct = await GetEgrnDocAsync<TDecisionAuthority>(parentProtocol, outData, linkZoneLegalAct, cancellationToken).ConfigureAwait(false);

            // All three conditions are passed to Check before HasErrors is read, so each failing
            // condition gets its own message in outData rather than only the first one.
            Check(outData, !String.IsNullOrWhiteSpace(areaNum), "Не заполнено поле \"Реестровый номер границы зоны\".");
            Check(outData, borderType.HasValue, "Не заполнено поле \"Вид объекта границы\".");
            Check(outData, legalAct != null, "Не заполнено поле \"Наименование ОГВ или ОМСУ, принявшего решение об установлении зоны\".");

            // A null return is the failure signal, and the reasons are held in outData. Callers
            // must test for null before using the action.
            if (outData.HasErrors)
                return null;

            // The area only combines values already validated above with the unvalidated zone
            // designation.
            var area = new TArea
            {
                Number = areaNum,
                BorderType = borderType,
                IndividualDesignation = zone,
                LegalAct = legalAct
            };

            // The action carries nothing but the area, so the zone and legal-act data all travel
            // inside TArea.
            var action = new TExtractAreaAction
            {
                Area = area
            };

            return action;
        }

        /// <summary>
        /// Получает сведения о лицах по объектам.
        /// </summary>
        /// <param name="parentProtocol">Протокол запроса</param>
        /// <param name="outData">Исходящий запрос</param>
        /// <param name="data">Данные из СИО.</param>
        /// <param name="cancellationToken">Токен отмены задачи.</param>
        private async Task<TAboutPersons> GetTAboutPersonsAsync(Protocol parentProtocol,
                                                                Smev3OutData outData,
                                                                DataSet data,
                                                                CancellationToken cancellationToken)
        {
            // The period type is resolved first, so an unknown code throws here before any object
            // lookup starts.
            var aboutPersonPeriodType = GetAboutPersonPeriodType(data);
            // Column prefixes for a single date and for a begin/end pair are both supplied, and
            // the period type read above is passed along with them to GetPeriod.
            var period = GetPeriod<TAboutPersonPeriod, RequestPeriodType, TInterval>(protocol: parentProtocol,
                                                                                     data: data,
                                                                                     periodType: aboutPersonPeriodType,
                                                                                     datePrefix: "about_person_date",
                                                                                     beginDatePrefix: "about_person_date_begin",
                                                                                     endDatePrefix: "about_person_date_end");

            // Requested objects come from the shared GetReqObjectsAsync helper typed as
            // TEGRNRequestObject; the integer argument is passed through exactly as written.
            var objects = await GetReqObjectsAsync<TEGRNRequestObject>(parentProtocol, outData, data, 4, cancellationToken).ConfigureAwait(false);

            // Objects and period are attached side by side; no check here enforces that either one
            // is non-null.
            var aboutPersons = new TAboutPersons
            {
                Object = objects,
                Period = period
            };

            return aboutPersons;
        }

        /// <summary>
        /// Получает тип периода предоставления сведений.
        /// </summary>
        /// <param name="data">Данные из СИО.</param>
        private static EgrnPeriodType GetAboutPersonPeriodType(DataSet data)
        {
            // Stored codes map as 1 → interval and 2 → valueDate; for example, a cell holding 2
            // yields EgrnPeriodType.valueDate.
            var type = data.GetCellValue(0, 0, "about_person_period_type").To<int>();
            // Any other number reaches the discard arm and throws a plain Exception with no
            // message, which ends the whole request build instead of adding an error to outData.
            return type switch
            {
                1 => EgrnPeriodType.interval,
                2 => EgrnPeriodType.valueDate,
                _ => throw new Exception()
            };
        }

        /// <summary>
        /// Заполняет информацию о запросителе ЕГРН.
        /// </summary>
        /// <param name="parentProtocol">Протокол запроса</param>
        /// <param name="outData">Исходящий запрос</param>
        /// <param name="data">Данные из СИО.</param>
        /// <param name="declarant">Объект запросителя.</param>
        /// <param name="cancellationToken">Токен отмены задачи.</param>
        protected override async Task FillEgrnDeclarantAsync(Protocol parentProtocol,
                                                               Smev3OutData outData,
                                                               DataSet data,
                                                               IEGRNRequestDeclarant declarant,
                                                               CancellationToken cancellationToken)
            => await FillEgrnDeclarantAsync(parentProtocol,
                                            outData,
                                            data,
                                            (TEGRNRequestDeclarant)declarant,
                                            cancellationToken).ConfigureAwait(false);
        /// <summary>
        /// Заполняет информацию о запросителе ЕГРН.
        /// </summary>
        /// <param name="parentProtocol">Протокол запроса</param>
        /// <param name="outData">Исходящий запрос</param>
        /// <param name="data">Данные из СИО.</param>
        /// <param name="declarant">Объект запросителя.</param>
        /// <param name="cancellationToken">Токен отмены задачи.</param>
        private async Task FillEgrnDeclarantAsync(Protocol parentProtocol,
                                                       Smev3OutData outData,
                                                       DataSet data,
                                                       TEGRNRequestDeclarant declarant,
                                                       CancellationToken cancellationToken)
        {
            // The id column is read as a Guid and then turned into a string for the declarant Id.
            declarant.Id = data.GetCellValue(0, 0, "id").To<Guid>().To<string>();
            // Subject and subject type come from one call, so the type flag always matches the
            // class that was loaded.
            var subjectObj = await GetDeclarantSubjectAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            declarant.Subject = subjectObj.Subject;
            declarant.SubjectType = subjectObj.SubjectType;

            // An empty or whitespace code leaves BenefitCategory untouched; only a non-blank code
            // goes through the XML enum lookup.
            var benefitCategoryCode = data.GetCellValue(0, 0, "benefit_category_code").To<string>();
            if (!string.IsNullOrWhiteSpace(benefitCategoryCode))
            {
                declarant.BenefitCategory = benefitCategoryCode.GetEnumValueByXmlEnumValue<DBenefitCategory?>();
            }
            // The declarant kind is copied as its raw code string, with no enum conversion, unlike
            // the benefit category.
            declarant.DeclarantKind = data.GetCellValue(0, 0, "declarant_kind_code").To<string>();
            // Null here means no representative link was stored for this declarant.
            declarant.Representative = await GetDeclarantRepresentativeAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            // The notary is read synchronously from the same data set through the generic helper,
            // typed as TNotary for this schema version.
            declarant.Notary = GetDeclarantNotary<TNotary>(data);
        }
        /// <summary>
        /// Получает представителя запросителя.
        /// </summary>
        /// <param name="parentProtocol">Протокол запроса</param>
        /// <param name="outData">Исходящий запрос</param>
        /// <param name="data">Данные из СИО.</param>
        /// <param name="cancellationToken">Токен отмены задачи.</param>
        private async Task<TEGRNRequestRepresentative> GetDeclarantRepresentativeAsync(Protocol parentProtocol,
                                                                                       Smev3OutData outData,
                                                                                       DataSet data,
                                                                                       CancellationToken cancellationToken)
        {
            // The representative link is read as a nullable int, and an absent value is what means
            // the declarant has no representative.
            var linkRepresentativeSubject = data.GetCellValue(0, 0, "link_representative_declarant").To<int?>();
            // Returning null early also skips reading the document link, so that column is needed
            // only when a representative exists.
            if (!linkRepresentativeSubject.HasValue)
                return null;

            // The supporting document link is read as a non-nullable int, unlike the subject link
            // above.
            var linkRepresentativeDoc = data.GetCellValue(0, 0, "link_representative_doc").To<int>();

            // The two lookups are awaited one after the other in initializer order: the
            // representative's declarant record first, then the reference to the authorising
            // document.
            var representative = new TEGRNRequestRepresentative
            {
                Subject = await GetEgrnDeclarantAsync<TEGRNRequestDeclarant>(parentProtocol, outData, linkRepresentativeSubject.Value, cancellationToken).ConfigureAwait(false),
                RepresentativeDocumentRef = await GetDocumentReferAsync<TDocumentRefer, TDocument>(parentProtocol, outData, linkRepresentativeDoc, cancellationToken).ConfigureAwait(false)
            };

            return representative;
        }

        /// <summary>
        /// Получает субъект запросителя.
        /// </summary>
        /// <param name="parentProtocol">Протокол запроса</param>
        /// <param name="outData">Исходящий запрос</param>
        /// <param name="data">Данные из СИО.</param>
        /// <param name="cancellationToken">Токен отмены задачи.</param>
        private async Task<SubjectObj<TSubject, BasicStatementSubjectType>> GetDeclarantSubjectAsync(Protocol parentProtocol,
                                                                                                                    Smev3OutData outData,
                                                                                                                    DataSet data,
                                                                                                                    CancellationToken cancellationToken)
        {
            // The declarant type code decides both the BasicStatementSubjectType flag and the
            // concrete class used to load the subject.
            var declarantType = data.GetCellValue(0, 0, "declarant_type").To<int>();
            // The subject link is read before the switch, so it is converted even when the type
            // code turns out to be unsupported.
            var linkSubject = data.GetCellValue(0, 0, "link_subject").To<int>();
            // The holder is filled in one of the four cases below; no path returns it half filled,
            // because the default case throws.
            var subjectObj = new SubjectObj<TSubject, BasicStatementSubjectType>();
            switch (declarantType)
            {
                // Example: a declarant_type of 2 sets the Organization flag and loads the record
                // named by link_subject as a TEGRNRequestOrganization.
                case 2:
                    {
                        subjectObj.SubjectType = BasicStatementSubjectType.Organization;
                        subjectObj.Subject = await GetEgrnSubjectAsync<TEGRNRequestOrganization>(parentProtocol, outData, linkSubject, cancellationToken).ConfigureAwait(false);
                        break;
                    }
                // Code 6 pairs the OtherSubject flag with TEGRNRequestOtherSubject.
                case 6:
                    {
                        subjectObj.SubjectType = BasicStatementSubjectType.OtherSubject;
                        subjectObj.Subject = await GetEgrnSubjectAsync<TEGRNRequestOtherSubject>(parentProtocol, outData, linkSubject, cancellationToken).ConfigureAwait(false);
                        break;
                    }
                // Code 13 pairs the Person flag with TEGRNRequestPerson.
                case 13:
                    {
                        subjectObj.SubjectType = BasicStatementSubjectType.Person;
                        subjectObj.Subject = await GetEgrnSubjectAsync<TEGRNRequestPerson>(parentProtocol, outData, linkSubject, cancellationToken).ConfigureAwait(false);
                        break;
                    }
                // Code 14 pairs the PreviligedPerson flag with TEGRNRequestPreviligedPerson.
                case 14:
                    {
                        subjectObj.SubjectType = BasicStatementSubjectType.PreviligedPerson;
                        subjectObj.Subject = await GetEgrnSubjectAsync<TEGRNRequestPreviligedPerson>(parentProtocol, outData, linkSubject, cancellationToken).ConfigureAwait(false);
                        break;
                    }
                // Every other code, for example 1, throws UnexpectedValueException carrying the
                // offending number, so the build stops instead of recording an error.
                default:
                    throw new UnexpectedValueException(declarantType);
            }

            return subjectObj;
        }

        /// <summary>
        /// The subject schema for this version is taken from the TSubject_v0_1 XSD constant.
        /// </summary>
        protected override string SUBJECT_XSD => Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1.XSD;

        /// <summary>
        /// Returns the mapping from XmlSubjectType to the concrete TSubject_v0_1 class for each
        /// subject kind in this schema version.
        /// </summary>
        protected override Dictionary<XmlSubjectType, Type> GetSubjectTypesDict()
        {
            // A new dictionary is built on every call, so callers can change the result without
            // affecting later calls.
            var typesDict = new Dictionary<XmlSubjectType, Type>();
            // Add is used for all 23 entries, so repeating a key would throw ArgumentException;
            // each key appears only once.
            typesDict.Add(XmlSubjectType.BasicOrganization, typeof(TBasicOrganization));
            typesDict.Add(XmlSubjectType.EGRNRequestOrganization, typeof(TEGRNRequestOrganization));
            typesDict.Add(XmlSubjectType.InterdepOrganization, typeof(TInterdepOrganization));
            typesDict.Add(XmlSubjectType.Organization, typeof(TOrganization));
            typesDict.Add(XmlSubjectType.BasicOtherSubject, typeof(TBasicOtherSubject));
            typesDict.Add(XmlSubjectType.EGRNRequestOtherSubject, typeof(TEGRNRequestOtherSubject));
            typesDict.Add(XmlSubjectType.OtherSubject, typeof(TOtherSubject));
            typesDict.Add(XmlSubjectType.BasicPerson, typeof(TBasicPerson));
            typesDict.Add(XmlSubjectType.BasicRegistrar, typeof(TBasicRegistrar));
            typesDict.Add(XmlSubjectType.StructRegistrar, typeof(TStructRegistrar));
            typesDict.Add(XmlSubjectType.Registrar, typeof(TRegistrar));
            // The owner, request person and privileged-person types sit beside the general person
            // forms, so each request-specific type keeps its own class.
            typesDict.Add(XmlSubjectType.EGRNRequestOwner, typeof(TEGRNRequestOwner));
            typesDict.Add(XmlSubjectType.EGRNRequestPerson, typeof(TEGRNRequestPerson));
            typesDict.Add(XmlSubjectType.EGRNRequestPreviligedPerson, typeof(TEGRNRequestPreviligedPerson));
            typesDict.Add(XmlSubjectType.InterdepPreviligedPerson, typeof(TInterdepPreviligedPerson));
            typesDict.Add(XmlSubjectType.Person, typeof(TPerson));
            typesDict.Add(XmlSubjectType.StrictPerson, typeof(TStrictPerson));
            typesDict.Add(XmlSubjectType.PersonForm2, typeof(TPersonForm2));
            typesDict.Add(XmlSubjectType.PreviligedPerson, typeof(TPreviligedPerson));
            typesDict.Add(XmlSubjectType.PreviligedPersonForm2, typeof(TPreviligedPersonForm2));
            // City, Country and RFSubject are mapped in the same dictionary as the organization,
            // person and registrar types.
            typesDict.Add(XmlSubjectType.City, typeof(TCity));
            typesDict.Add(XmlSubjectType.Country, typeof(TCountry));
            typesDict.Add(XmlSubjectType.RFSubject, typeof(TRFSubject));
            return typesDict;
        }
    }
}
