/*
 * Builds the EGRN subject parts of the adapter's outgoing XML from DataSet data, and maps each
 * XmlSubjectType code to its generated subject class and to the SubjectComponent flags for the
 * parts that type carries. The two GetEgrnSubjectAsync overloads get a GetEditOutcome for the
 * "EGRN_SUBJECT" method and give it a callback into CreateSubjectObjectAsync, which turns the
 * DataSet it receives into a subject of type T. GetNativeOrgParams and GetContactInfoAsync each
 * turn a single DataSet into organization parameters or phone numbers. Both lookup tables hold the
 * same 23 keys, and a code missing from either one raises the exception built by
 * GetUnknownSubjectTypeException.
 */
using Allabex.Core.Data;
using Allabex.SMEV.DomainModels.Enums;
using Allabex.SMEV.DomainModels.Methods;
using Allabex.SMEV.DomainModels.Smev;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;
using System.Data;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    /// <summary>
    /// Базовый класс для адаптеров выгрузки ЕГРН по РПГУ
    /// </summary>
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter
        where TEgrnStatementXml : IEgrnStatementXml, new()
        where TEgrnRequestXml : IEgrnRequestXml, new()
    {
        #region Organization

        /// <summary>
        /// Возвращает сведения об организации. 
        /// </summary>
        /// <param name="data">Данные для формирования ответа.</param>
        /// <returns>Сведения об организации.</returns>
        private static TNativeOrgParams GetNativeOrgParams(DataSet data)
        {
            // OGRN and INN are read from the cell at indices 0, 0 under the named columns, so only
            // the first position of the DataSet is used even if more rows exist.
            var result = new TNativeOrgParams()
            {
                OGRN = data.GetCellValue(0, 0, "ogrn").To<string>(),
                INN = data.GetCellValue(0, 0, "org_inn").To<string>(),
            };

            // The registration date is converted to a nullable DateTime first, because the target
            // RegDate property takes a plain DateTime and cannot hold an absent value.
            var regDate = data.GetCellValue(0, 0, "reg_date").To<DateTime?>();
            // RegDate is assigned only when a date was read. If it is null, the property keeps
            // whatever value TNativeOrgParams gives it on construction.
            if (regDate.HasValue)
                result.RegDate = regDate.Value;

            // The returned object carries OGRN and INN strings, plus RegDate only when a date was
            // found; no other fields are filled here.
            return result;
        }
        #endregion

        #region Contact Info

        /// <summary>
        /// Ассинхронно возвращает контактную информацию об организации
        /// </summary>
        /// <param name="parentProtocol">Родительский протокол.</param>
        /// <param name="outData">Данные.</param>
        /// <param name="data">Данные для заполнения сведений о контактной информации об организации.</param>
        /// <param name="cancellationToken">Токен отмены операции.</param>
        /// <returns>Task с контактной информацияей об организации.</returns>
        private async Task<TContactInfo> GetContactInfoAsync(
            Protocol parentProtocol,
            Smev3OutData outData,
            DataSet data,
            CancellationToken cancellationToken)
        {
            // A missing DataSet is treated as a failure and throws. This differs from the empty
            // case below, which returns null quietly.
            if (data is null)
                throw new InvalidOperationException("Не удалось получить данные о контактной информации об организации.");
            // The strings come from column 0 of the "data" collection. Each entry becomes one
            // phone number, in the order the collection yields them.
            var contactInfoList = data.GetCollection("data").ToList<string>(0);
            // A null or empty list returns null rather than a TContactInfo with an empty
            // PhoneNumber array, so callers must handle a null contact block.
            if (contactInfoList.IsNullOrEmpty())
                return null;

            // Example: if the collection yields two strings, "A" and "B", PhoneNumber becomes a
            // two-element array {"A", "B"}.
            return new TContactInfo { PhoneNumber = contactInfoList.ToArray() };
        }
        #endregion
        
        #region All Subjects

        /// <summary>
        /// Возвращает сформированную информацию о субъектах
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого значения. TSubject - все субъекты.</typeparam>
        /// <param name="parentProtocol">Родительский protocol.</param>
        /// <param name="outData">Входные данные для метода отправки запроса.</param>
        /// <param name="links"> Id запросов.</param>
        /// <param name="cancellationToken">Токен отмены операции.</param>
        /// <returns>Словарь с субъектами по имени.</returns>
        private async Task<Dictionary<string, T>> GetEgrnSubjectAsync<T>(Protocol parentProtocol, Smev3OutData outData, List<int> links, CancellationToken cancellationToken)
            where T : TSubject
        {
            // The list overload passes every request id to GetObjectAsync and returns a dictionary
            // of T keyed by name. The callback discards its second argument and uses outData
            // through the closure, together with the protocol and cancellation token that
            // GetObjectAsync supplies, rather than parentProtocol.
            return await CreateGetEditOutcomeSubject(outData)
                .GetObjectAsync<T>(parentProtocol, links, async (protocol, _, data, ct) => await CreateSubjectObjectAsync<T>(protocol, outData, data, ct).ConfigureAwait(false), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Возвращает сформированную информацию о субъектах
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого значения. TSubject - все субъекты.</typeparam>
        /// <param name="parentProtocol">Родительский protocol.</param>
        /// <param name="outData">Входные данные для метода отправки запроса.</param>
        /// <param name="link"> Id запроса.</param>
        /// <param name="cancellationToken">Токен отмены операции.</param>
        /// <returns>Словарь с субъектами по имени.</returns>
        private async Task<T> GetEgrnSubjectAsync<T>(Protocol parentProtocol, Smev3OutData outData, int link, CancellationToken cancellationToken)
            where T : TSubject
        {
            // The single-id overload follows the same path as the list overload but returns one T
            // instead of a dictionary. Both overloads build a fresh GetEditOutcome on each call
            // through CreateGetEditOutcomeSubject.
            return await CreateGetEditOutcomeSubject(outData)
                .GetObjectAsync<T>(parentProtocol, link, async (protocol, _, data, ct) => await CreateSubjectObjectAsync<T>(protocol, outData, data, ct).ConfigureAwait(false), cancellationToken)
                .ConfigureAwait(false);
        }

        #endregion
        #region CreateGetEditOutcome

        /// <summary>
        /// Создает метод Формирование ответа "EGRN_SUBJECT".
        /// </summary>
        /// <param name="outData">Входные данные для метода отправки запроса.</param>
        private GetEditOutcome CreateGetEditOutcomeSubject(Smev3OutData outData) =>
                    CreateGetEditOutcomeAsync(outData, "EGRN_SUBJECT");

        #endregion
        #region Enum fns

        /// <summary>
        /// Возвращает флаги по типу ответа из EGRN_SUBJECT
        /// </summary>
        /// <param name="subjectType">Тип данных секции subject.</param>
        private static SubjectComponent GetSubjectComponents(XmlSubjectType subjectType)
        {
            // The flags are combined bitwise per subject type. For example, TOrganization yields
            // Name | Kpp | OrgParams, while TBasicOrganization adds OrgRegDoc, OrgAdr and
            // OrgPreviousData on top of those. TCity, TCountry and TRFSubject each carry a single
            // flag. The dictionary is rebuilt on every call. A repeated key in this initializer
            // would throw ArgumentException at runtime, because a collection initializer calls Add
            // for each entry.
            var subjectComponentDictionary = new Dictionary<XmlSubjectType, SubjectComponent>
            {
                { XmlSubjectType.TBasicOrganization, SubjectComponent.Name | SubjectComponent.Kpp | SubjectComponent.OrgParams | SubjectComponent.OrgRegDoc | SubjectComponent.OrgAdr | SubjectComponent.OrgPreviousData },
                { XmlSubjectType.TEGRNRequestOrganization, SubjectComponent.Name | SubjectComponent.Kpp | SubjectComponent.OrgParams | SubjectComponent.OrgRegDoc | SubjectComponent.OrgAdr | SubjectComponent.OrgPreviousData },
                { XmlSubjectType.TInterdepOrganization, SubjectComponent.Name | SubjectComponent.Kpp | SubjectComponent.OrgParams | SubjectComponent.OrgRegDoc | SubjectComponent.OrgAdr | SubjectComponent.OrgPreviousData },
                { XmlSubjectType.TOrganization, SubjectComponent.Name | SubjectComponent.Kpp | SubjectComponent.OrgParams },
                { XmlSubjectType.TBasicOtherSubject, SubjectComponent.Name | SubjectComponent.Kpp | SubjectComponent.Ogrn | SubjectComponent.OrgInn | SubjectComponent.RegDate },
                { XmlSubjectType.TEGRNRequestOtherSubject, SubjectComponent.Name | SubjectComponent.Kpp | SubjectComponent.Ogrn | SubjectComponent.OrgInn | SubjectComponent.RegDate },
                { XmlSubjectType.TOtherSubject, SubjectComponent.Name | SubjectComponent.Ogrn | SubjectComponent.OrgInn },
                { XmlSubjectType.TBasicPerson, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonInn | SubjectComponent.PersonPreviousData },
                { XmlSubjectType.TBasicRegistrar, SubjectComponent.Fio | SubjectComponent.PersonDoc | SubjectComponent.Snils },
                { XmlSubjectType.TStructRegistrar, SubjectComponent.Fio | SubjectComponent.PersonDoc | SubjectComponent.Snils | SubjectComponent.Registrator },
                { XmlSubjectType.TRegistrar, SubjectComponent.Fio | SubjectComponent.PersonDoc | SubjectComponent.Snils | SubjectComponent.Registrator },
                { XmlSubjectType.TEGRNRequestOwner, SubjectComponent.Fio | SubjectComponent.BirthDate | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Snils | SubjectComponent.PersonPreviousData },
                { XmlSubjectType.TEGRNRequestPerson, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonPreviousData },
                { XmlSubjectType.TEGRNRequestPreviligedPerson, SubjectComponent.Fio | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonPreviousData },
                { XmlSubjectType.TInterdepPreviligedPerson, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonInn | SubjectComponent.PersonPreviousData },
                { XmlSubjectType.TPerson, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonInn | SubjectComponent.PersonPreviousData },
                { XmlSubjectType.TStrictPerson, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils },
                { XmlSubjectType.TPersonForm2, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils },
                { XmlSubjectType.TPreviligedPerson, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonInn },
                { XmlSubjectType.TPreviligedPersonForm2, SubjectComponent.Fio | SubjectComponent.Sex | SubjectComponent.BirthDate | SubjectComponent.BirthPlace | SubjectComponent.PersonDoc | SubjectComponent.PersonAdr | SubjectComponent.Citizenship | SubjectComponent.Snils | SubjectComponent.PersonInn },
                { XmlSubjectType.TCity, SubjectComponent.Name },
                { XmlSubjectType.TCountry, SubjectComponent.Country },
                { XmlSubjectType.TRFSubject, SubjectComponent.Subject },
            };

            // Any XmlSubjectType value without an entry here throws instead of returning an empty
            // flag set. A new subject code therefore needs a row both here and in GetSubjectType.
            return subjectComponentDictionary.TryGetValue(subjectType, out SubjectComponent value)
                ? value
                : throw GetUnknownSubjectTypeException(subjectType);
        }
        #endregion

        #region Mapping

        /// <summary>
        /// Возвращает тип субъекта по условию
        /// </summary>
        /// <param name="docType"> Тип субъекта.</param>
        private static Type GetSubjectType(XmlSubjectType docType)
        {
            // Each XmlSubjectType value maps to the generated class of the same name from the
            // TSubject_v0_1 namespace. The table is rebuilt on every call and has the same 23 keys
            // as the component table, so the two must be edited together.
            var documentCodeToTypeDictionary = new Dictionary<XmlSubjectType, Type>
            {
                { XmlSubjectType.TBasicOrganization, typeof(TBasicOrganization) },
                { XmlSubjectType.TEGRNRequestOrganization, typeof(TEGRNRequestOrganization) },
                { XmlSubjectType.TInterdepOrganization, typeof(TInterdepOrganization) },
                { XmlSubjectType.TOrganization, typeof(TOrganization) },
                { XmlSubjectType.TBasicOtherSubject, typeof(TBasicOtherSubject) },
                { XmlSubjectType.TEGRNRequestOtherSubject, typeof(TEGRNRequestOtherSubject) },
                { XmlSubjectType.TOtherSubject, typeof(TOtherSubject) },
                { XmlSubjectType.TBasicPerson, typeof(TBasicPerson) },
                { XmlSubjectType.TBasicRegistrar, typeof(TBasicRegistrar) },
                { XmlSubjectType.TStructRegistrar, typeof(TStructRegistrar) },
                { XmlSubjectType.TRegistrar, typeof(TRegistrar) },
                { XmlSubjectType.TEGRNRequestOwner, typeof(TEGRNRequestOwner) },
                { XmlSubjectType.TEGRNRequestPerson, typeof(TEGRNRequestPerson) },
                { XmlSubjectType.TEGRNRequestPreviligedPerson, typeof(TEGRNRequestPreviligedPerson) },
                { XmlSubjectType.TInterdepPreviligedPerson, typeof(TInterdepPreviligedPerson) },
                { XmlSubjectType.TPerson, typeof(TPerson) },
                { XmlSubjectType.TStrictPerson, typeof(TStrictPerson) },
                { XmlSubjectType.TPersonForm2, typeof(TPersonForm2) },
                { XmlSubjectType.TPreviligedPerson, typeof(TPreviligedPerson) },
                { XmlSubjectType.TPreviligedPersonForm2, typeof(TPreviligedPersonForm2) },
                { XmlSubjectType.TCity, typeof(TCity) },
                { XmlSubjectType.TCountry, typeof(TCountry) },
                { XmlSubjectType.TRFSubject, typeof(TRFSubject) },
            };

            // An unknown code throws through the same helper as GetSubjectComponents, so both
            // lookups fail with an identical message that contains the subject type.
            return documentCodeToTypeDictionary.TryGetValue(docType, out Type value)
                ? value
                : throw GetUnknownSubjectTypeException(docType);
        }

        /// <summary>
        /// Генерирует исключение. 
        /// </summary>
        /// <param name="docType"> Тип субъекта.</param>
        /// <returns>Исключение.</returns>
        private static Exception GetUnknownSubjectTypeException(XmlSubjectType docType) =>
         new($"Неизвестный тип субъекта {docType}.");
        #endregion
    }
}
