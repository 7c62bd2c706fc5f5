/*
 * Builds EGRN real-estate objects and subjects for outgoing SMEV 3 requests from DataSet rows, and
 * checks the objects against their XSD schema. Object links are read from a table's link_object
 * column and resolved through a GetEditOutcome created under the name EGRN_OBJECT. Each resolved
 * object is then verified against the TObject_v0_1 schema, and every failure becomes a child
 * protocol of the caller's protocol. Dictionaries map enum kinds (note kind, object kind, subject
 * kind) to concrete XML classes or to flag sets of components, and an unknown kind throws.
 * Subjects are created from the kind read from the data, get contact info first, and are then
 * filled one flagged component at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;
using Allabex.SMEV.Utils.Extensions;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter
        where TEgrnStatementXml : IEgrnStatementXml, new()
        where TEgrnRequestXml : IEgrnRequestXml, new()
    {

        #region Служебные методы и методы для объекта

        /// <summary>
        /// Looks up the concrete class for the note kind, creates it and stamps NoteType on it. The
        /// stamp is what tells apart kinds that share a class: ObjectMark, CadastralNumberPurpose
        /// and OwnershipRightNumberPurpose all produce a TObjectMarkNote. The cast to T throws
        /// InvalidCastException if the mapped class does not derive from T.
        /// </summary>
        private static T CreateObjectNote<T>(DObjectNoteType objectNoteType) where T : TSomeObjectNote
        {
            T note = (T)CreateInstance(GetObjectNoteType(objectNoteType));
            note.NoteType = objectNoteType;
            return note;
        }

        /// <summary>
        /// The map is rebuilt on every call; adding a note kind means adding an entry here,
        /// otherwise creating a note of that kind throws.
        /// </summary>
        private static Type GetObjectNoteType(DObjectNoteType objectNoteType)
        {
            var types = new Dictionary<DObjectNoteType, Type>
            {
                { DObjectNoteType.ObjectMark, typeof(TObjectMarkNote) },
                { DObjectNoteType.CadastralNumberPurpose, typeof(TObjectMarkNote) },
                { DObjectNoteType.OwnershipRightNumberPurpose, typeof(TObjectMarkNote) },
                { DObjectNoteType.ObjectText, typeof(TObjectTextNote) },
                { DObjectNoteType.ObjectUsagePurpose, typeof(TObjectUsagePurposeNote) },
                { DObjectNoteType.HousingPurpose, typeof(TObjectHousingPurposeNote) },
                { DObjectNoteType.RoomPurpose, typeof(TObjectRoomPurposeNote) },
                { DObjectNoteType.DefinitionMP, typeof(TObjectDefinitionMPNote) },
                { DObjectNoteType.InventoryNumber, typeof(TObjectInventoryNumNote) },
                { DObjectNoteType.Floor, typeof(TObjectFloorNote) },
                { DObjectNoteType.Pik, typeof(TObjectPikNote) },
                { DObjectNoteType.OldCadastralNumberPurpose, typeof(TObjectOldCadastralNumberPurposeNote) }
            };
            // An unmapped kind does not return null: the throw expression raises the "unknown note
            // type" exception at once.
            return types.TryGetValue(objectNoteType, out Type result) ? result : throw GetUnknownObjectNoteTypeException(objectNoteType);
        }

        private static Exception GetUnknownObjectNoteTypeException(DObjectNoteType type)
        {
            return new Exception($"Неизвестный тип дополнительных сведений {type}.");
        }
        

        /// <summary>
        /// Returns a flag set saying which parts an object kind carries. For example,
        /// TInterdepObject gets only Address, TPikObject gets only PhysicalProperties, and
        /// TBasicObject, TEGRNRequestObject and TObject get all three flags.
        /// </summary>
        private static ObjectComponent GetObjectComponents(XmlObjectType objectType)
        {
            var objectComponents = new Dictionary<XmlObjectType, ObjectComponent>
            {
                { XmlObjectType.TBasicObject, ObjectComponent.CustomTypeDesc | ObjectComponent.Address | ObjectComponent.PhysicalProperties },
                { XmlObjectType.TEGRNRequestObject, ObjectComponent.CustomTypeDesc | ObjectComponent.Address | ObjectComponent.PhysicalProperties },
                { XmlObjectType.TInterdepObject, ObjectComponent.Address },
                { XmlObjectType.TObject, ObjectComponent.CustomTypeDesc | ObjectComponent.Address | ObjectComponent.PhysicalProperties },
                { XmlObjectType.TPikObject, ObjectComponent.PhysicalProperties }
            };
            return objectComponents.TryGetValue(objectType, out ObjectComponent result) ? result : throw GetUnknownObjectTypeException(objectType);
        }

        /// <summary>
        /// Returns null, not an empty list, when the table has no rows. It also returns null when
        /// any object fails the schema check, so in both cases the reason is found only in
        /// parentProtocol.
        /// </summary>
        private async Task<List<T>> GetReqObjectsAsync<T>(Protocol parentProtocol, Smev3OutData outData, DataSet data, int tableIndex, CancellationToken cancellationToken)
            where T : TBasicObject
        {
            if (data.Tables[tableIndex].Rows.Count == 0)
            {
                return null;
            }

            // Each row's link_object value is converted with To<int>; duplicate rows give
            // duplicate links in the list passed on.
            var links = data.Tables[tableIndex].Rows.Cast<DataRow>().Select(row => row["link_object"].To<int>()).ToList();
            Dictionary<string, T> objectDict = await GetEgrnObjectAsync<T>(parentProtocol, outData, links, cancellationToken).ConfigureAwait(false);
            // The list keeps the dictionary's enumeration order, and it is produced only if every
            // object passed validation.
            return CheckObjectByXsd(parentProtocol, objectDict) ? objectDict.Select(pair => pair.Value).ToList() : null;
        }

        /// <summary>
        /// Uses one verifier for all objects and keeps going after a failure, so every invalid
        /// object is reported rather than just the first. A null or empty error list counts as
        /// valid, and an empty dictionary returns true.
        /// </summary>
        private static bool CheckObjectByXsd<T>(Protocol parentProtocol, Dictionary<string, T> objectDict) where T : TBasicObject
        {
            var verify = new XmlVerify(TObject_v0_1.XSD);
            var innerProtocols = new List<Protocol>();
            foreach (KeyValuePair<string, T> pair in objectDict)
            {
                List<string> errors = verify.Verify(pair.Value);
                if (errors != null && errors.Count != 0)
                {
                    var errorProtocol = new Protocol($"Объект (ИД: {pair.Key})");
                    errorProtocol.Errors.AddRange(errors);
                    innerProtocols.Add(errorProtocol);
                }
            }

            if (innerProtocols.Count != 0)
            {
                // Child protocols are attached only when at least one object failed. Each one is
                // titled with the dictionary key of its object, so the report shows which object
                // each group of errors belongs to.
                parentProtocol.InnerProtocols.AddRange(innerProtocols);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Запрос объектов недвижимости ЕГРН
        /// </summary>
        private async Task<Dictionary<string, T>> GetEgrnObjectAsync<T>(Protocol parentProtocol, Smev3OutData outData, List<int> links, CancellationToken cancellationToken)
            where T : TBasicObject
        {
            // Builds each object from its own data through CreateObjectObjectAsync, ignoring the
            // delegate's second argument. The returned dictionary is what CheckObjectByXsd
            // iterates.
            return await CreateGetEditOutcomeObject(outData).GetObjectAsync<T>(
                parentProtocol,
                links,
                (protocol, _, data, ct) => CreateObjectObjectAsync<T>(protocol, outData, data, ct),
                cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Single-link overload; it uses the same GetEditOutcome and the same object factory as the
        /// list version above.
        /// </summary>
        private async Task<T> GetEgrnObjectAsync<T>(Protocol parentProtocol, Smev3OutData outData, int link, CancellationToken cancellationToken)
            where T : TBasicObject
        {
            return await CreateGetEditOutcomeObject(outData).GetObjectAsync<T>(
                parentProtocol,
                link,
                (protocol, _, data, ct) => CreateObjectObjectAsync<T>(protocol, outData, data, ct),
                cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Both GetEgrnObjectAsync overloads go through this helper, so they share the EGRN_OBJECT
        /// name.
        /// </summary>
        private GetEditOutcome CreateGetEditOutcomeObject(Smev3OutData outData)
        {
            return CreateGetEditOutcomeAsync(outData, "EGRN_OBJECT");
        }

        /// <summary>
        /// Maps an object kind to its CLR class. The keys match those in GetObjectComponents, and
        /// an unknown kind throws the same exception.
        /// </summary>
        private static Type GetObjectType(XmlObjectType objectType)
        {
            var types = new Dictionary<XmlObjectType, Type>
            {
                { XmlObjectType.TBasicObject, typeof(TBasicObject) },
                { XmlObjectType.TEGRNRequestObject, typeof(TEGRNRequestObject) },
                { XmlObjectType.TInterdepObject, typeof(TInterdepObject) },
                { XmlObjectType.TObject, typeof(TObject) },
                { XmlObjectType.TPikObject, typeof(TPikObject) }
            };
            return types.TryGetValue(objectType, out Type result) ? result : throw GetUnknownObjectTypeException(objectType);
        }

        private static Exception GetUnknownObjectTypeException(XmlObjectType objectType)
        {
            return new Exception($"Неизвестный тип объекта {objectType}.");
        }
        #endregion

        #region Служебные методы и методы для субъектов

        /// <summary>
        /// A caller may pass a verifier to reuse it across subjects; with null, a new verifier for
        /// the TSubject_v0_1 schema is built for this call only.
        /// </summary>
        private static List<string> CheckSubjectByXsd<T>(XmlVerify verify, T subject) where T : TSubject
        {
            if (verify == null)
            {
                verify = new XmlVerify(TSubject_v0_1.XSD);
            }

            return verify.Verify(subject);
        }

        /// <summary>
        /// The subject kind comes from the data, not from T. If the created class is not a T, the
        /// final cast throws InvalidCastException after the subject has already been filled.
        /// </summary>
        private async Task<T> CreateSubjectObjectAsync<T>(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken) where T : TSubject
        {
            var subjectType = GetXmlType<XmlSubjectType>(data);
            var subject = CreateSubject(subjectType);
            await FillEgrnSubjectAsync(parentProtocol, outData, data, subject, subjectType, cancellationToken).ConfigureAwait(false);
            return (T)subject;
        }

        private static TSubject CreateSubject(XmlSubjectType subjectType) => (TSubject)CreateInstance(GetSubjectType(subjectType));

        /// <summary>
        /// The three as-casts give null when the subject is not of that hierarchy, and those
        /// possibly null targets are passed to the fill helpers. Contact info is set for every
        /// subject kind before any flagged component is handled.
        /// </summary>
        private async Task FillEgrnSubjectAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, TSubject subject, XmlSubjectType subjectType, CancellationToken cancellationToken)
        {
            var basicOrganization = subject as TBasicOrganization;
            var basicOtherSubject = subject as TBasicOtherSubject;
            var basicPerson = subject as TBasicPerson;

            subject.ContactInfo = await GetContactInfoAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);

            // The flags come from GetSubjectComponents for this kind and are split into single
            // values, so each switch case handles exactly one component.
            var subjectComponents = GetSubjectComponents(subjectType).GetFlags<SubjectComponent>();
            foreach (SubjectComponent component in subjectComponents)
            {
                switch (component)
                {
                    #region Организация, орган

                    // Name is shared by organizations, cities and other subjects, so all three
                    // fillers are called. subject as TCity is null unless the subject is a city.
                    case SubjectComponent.Name:
                        await FillTBasicOrganizationAsync(parentProtocol, outData, basicOrganization, data, component, cancellationToken).ConfigureAwait(false);
                        FillTCity(subject as TCity, data);
                        FillTBasicOtherSubject(basicOtherSubject, data, component);
                        break;

                    // KPP applies to both organizations and other subjects, so both fillers get
                    // the component.
                    case SubjectComponent.Kpp:
                        await FillTBasicOrganizationAsync(parentProtocol, outData, basicOrganization, data, component, cancellationToken).ConfigureAwait(false);
                        FillTBasicOtherSubject(basicOtherSubject, data, component);
                        break;

                    // These four components belong only to organizations and fall through to the
                    // same call.
                    case SubjectComponent.OrgParams:
                    case SubjectComponent.OrgRegDoc:
                    case SubjectComponent.OrgAdr:
                    case SubjectComponent.OrgPreviousData:
                        await FillTBasicOrganizationAsync(parentProtocol, outData, basicOrganization, data, component, cancellationToken).ConfigureAwait(false);
                        break;

                    // OGRN, organization INN and registration date are filled only on the
                    // other-subject view.
                    case SubjectComponent.Ogrn:
                        FillTBasicOtherSubject(basicOtherSubject, data, component);
                        break;

                    case SubjectComponent.OrgInn:
                        FillTBasicOtherSubject(basicOtherSubject, data, component);
                        break;

                    case SubjectComponent.RegDate:
                        FillTBasicOtherSubject(basicOtherSubject, data, component);
                        break;
                    #endregion

                    #region Физ. лицо

                    // Every person component goes to the same filler; the component value tells it
                    // which field to fill.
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

                    #endregion

                    #region Остальное

                    // Unlike the as-casts above, this is a direct cast, which throws
                    // InvalidCastException unless the subject really is a TStructRegistrar. The
                    // Registrator flag must therefore appear only for that kind.
                    case SubjectComponent.Registrator:
                        FillTStructRegistrar((TStructRegistrar)subject, data);
                        break;

                    // Direct cast; it throws unless the Country flag is mapped only to subject
                    // kinds that create a TCountry.
                    case SubjectComponent.Country:
                        FillTCountry((TCountry)subject, data);
                        break;

                    // Direct cast; the Subject flag must come only from kinds that create a
                    // TRFSubject.
                    case SubjectComponent.Subject:
                        FillTRFSubject((TRFSubject)subject, data);
                        break;
                        #endregion
                }
            }
        }
        #endregion
    }
}
