/*
 * Builds the v1.2.2 EGRN document and object elements from a DataSet. Scalar fields come from the
 * first row of table 0, address links from table 1 and payer identifiers from table 2. Each
 * document filler sets only the property for the one DocComponent it is given. The object filler
 * sets the identity, cadastral number and notes first, then applies each requested ObjectComponent
 * in turn. The dictionary overrides map version-neutral enums to the concrete v1.2.2 generated
 * classes, so the inherited generic helpers can build the right types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnObject;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary;
using Allabex.SMEV.XML.Extensions;
using TAddress = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TAddress_v026;
using TDocument = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TDocument_v026;
using TObject = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TObject_v026;
using TSubject = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TSubject_v026;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public partial class EgrnAdapter_v1_2_2 : EgrnAdapter
    {
        /// <summary>
        /// Reads every payment field from row 0 of table 0; the payer list is taken separately from
        /// table 2 at the end.
        /// </summary>
        private static void FillTPaymentDocument(
            DataSet data,
            TDocument.TPaymentDocument document)
        {
            document.SupplierBillId = data.GetCellValue(0, 0, "supplier_bill_id").To<string>();
            document.Amount = data.GetCellValue(0, 0, "amount").To<long>();
            document.OKTMO = data.GetCellValue(0, 0, "oktmo").To<string>();
            document.BIC = data.GetCellValue(0, 0, "bic").To<string>();
            document.BankName = data.GetCellValue(0, 0, "bank_name").To<string>();
            document.SettlementAccount = data.GetCellValue(0, 0, "settlement_account").To<string>();
            document.PayerFullName = data.GetCellValue(0, 0, "payer_full_name").To<string>();
            var offlineUin = data.GetCellValue(0, 0, "offline_uin").To<bool?>();
            // A null or false offline_uin leaves Offline unset, and only an explicit true adds the
            // offline payer block.
            if (offlineUin.HasValue && offlineUin.Value)
            {
                // The numeric code is mapped by GetPayerIdentifierType: 1 becomes INN and 2
                // becomes UIN. Any other code throws, so a true offline flag with a bad type code
                // stops the whole fill.
                var offlinePayerIdentifierType = data.GetCellValue(0, 0, "offline_payer_id_type").To<int>();

                var offline = new TDocument.TOffline()
                {
                    PayerIdentifier = data.GetCellValue(0, 0, "offline_payer_id").To<string>(),
                    PayerIdentifierType = GetPayerIdentifierType(offlinePayerIdentifierType)
                };
                document.Offline = offline;
            }

            // IDPayers is filled whether or not the offline block was added.
            document.IDPayers = GetIdPayers(data);
        }

        private static List<string> GetIdPayers(DataSet data)
        {
            // One candidate per row of table 2, with blank or whitespace-only payer_id values
            // dropped. For example, rows "123", "" and "  " yield ["123"].
            var result = data.Tables[2].Rows.Cast<DataRow>()
                .Select(row => row["payer_id"].To<string>())
                .Where(s => !string.IsNullOrWhiteSpace(s)).ToList();
            // Returns null instead of an empty list when no usable identifier remains, so the
            // property stays unset.
            return result.Count == 0 ? null : result;
        }

        private static TDocument.PayerIdentifierType GetPayerIdentifierType(int value)
        {
            switch (value)
            {
                case 1:
                    return TDocument.PayerIdentifierType.INN;
                case 2:
                    return TDocument.PayerIdentifierType.UIN;
                default:
                    // Rejects every code other than 1 and 2 instead of choosing a default type.
                    throw new UnexpectedValueException(value);
            }
        }

        /// <summary>
        /// Like the other component fillers below, this handles one component per call. Components
        /// it does not recognise fall through the switch and leave the document unchanged.
        /// </summary>
        private static void FillTInterdepDocument(
            DataSet data,
            TDocument.TInterdepDocument document,
            DocComponent component)
        {
            switch (component)
            {
                case DocComponent.AccountNumber:
                    document.AccountNumber = data.GetCellValue(0, 0, "account_number").To<string>();
                    break;
            }
        }

        private static void FillTLegalAct(
            DataSet data,
            TDocument.TLegalAct document,
            DocComponent component)
        {
            switch (component)
            {
                case DocComponent.OfficialPublicationSource:
                    document.OfficialPublicationSource = data.GetCellValue(0, 0, "official_publication_source").To<string>();
                    break;
            }
        }

        private static void FillTRequestDocument(
            DataSet data,
            TDocument.TRequestDocument document,
            DocComponent component)
        {
            switch (component)
            {
                case DocComponent.RequestDocumentType:
                    string requestDocType = data.GetCellValue(0, 0, "request_doc_type_code").To<string>();
                    // Matches the code string against the XmlEnum values of DRequestDocument
                    // rather than against the enum member names.
                    document.RequestDocumentType = requestDocType.GetEnumValueByXmlEnumValue<DRequestDocument_v026.DRequestDocument>();
                    break;
            }
        }

        private static void FillDecisionAuthorityDocument(
            DataSet data,
            TDocument.TDecisionAuthority document,
            DocComponent component)
        {
            switch (component)
            {
                case DocComponent.Series:
                    document.Series = data.GetCellValue(0, 0, "series").To<string>();
                    break;
                case DocComponent.Issuer:
                    // The issuer is built by the inherited generic GetIssuerInfo, with the v1.2.2
                    // issuer class as its type argument.
                    document.Issuer = GetIssuerInfo<TDocument.TIssuerInfo>(data);
                    break;
            }
        }

        /// <summary>
        /// The strict document accepts the widest set of components. Each call reads just the one
        /// cell, or the notary group, that its component needs.
        /// </summary>
        private static void FillTBasicStrictDocument(
            DataSet data,
            TDocument.TBasicStrictDocument document,
            DocComponent component)
        {
            switch (component)
            {
                case DocComponent.Series:
                    document.Series = data.GetCellValue(0, 0, "series").To<string>();
                    break;
                case DocComponent.Issuer:
                    document.Issuer = GetIssuerInfo<TDocument.TIssuerInfo>(data);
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
        /// Returns null only when all three notary cells are empty. If any one is present, the info
        /// is built with the others left blank or null.
        /// </summary>
        private static TDocument.TNotaryInfo GetNotaryInfo(DataSet data)
        {
            string fioString = data.GetCellValue(0, 0, "notary_register").To<string>();
            string registryNumber = data.GetCellValue(0, 0, "notary_registry_number").To<string>();
            DateTime? dateOfCertification = data.GetCellValue(0, 0, "notary_date_of_certification").To<DateTime?>();
            if (string.IsNullOrWhiteSpace(fioString) &&
                string.IsNullOrWhiteSpace(registryNumber) &&
                !dateOfCertification.HasValue)
            {
                return null;
            }

            // Register is null when the notary name cell is blank, even though the info object is
            // still created.
            TSubject.TFIO register = GetFIO(fioString);
            var notaryInfo = new TDocument.TNotaryInfo()
            {
                Register = register,
                RegistryNumber = registryNumber,
                DateOfCertification = dateOfCertification
            };
            return notaryInfo;
        }

        /// <summary>
        /// Splits a full name on spaces. For example, "A B C" gives Surname A, Firstname B and
        /// Patronymic C, "A B" gives Surname A and Firstname B, and "A" gives only Surname.
        /// </summary>
        private static TSubject.TFIO GetFIO(string fioString)
        {
            if (string.IsNullOrWhiteSpace(fioString)) return null;
            // RemoveEmptyEntries stops repeated spaces from producing empty parts. Only the space
            // character is a separator.
            var fioParts = fioString.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var result = new TSubject.TFIO();
            if (fioParts.Length >= 1)
            {
                result.Surname = fioParts[0];
            }

            // With exactly two parts there is no patronymic; the second part is the first name.
            if (fioParts.Length == 2)
            {
                result.Firstname = fioParts[1];
            }

            if (fioParts.Length >= 3)
            {
                // Every middle part goes into Firstname: "A B C D" gives Firstname "B C" and
                // Patronymic D.
                result.Firstname = string.Join(" ", fioParts.Skip(1).Take(fioParts.Length - 2));
                result.Patronymic = fioParts[fioParts.Length - 1];
            }

            return result;
        }

        /// <summary>
        /// Appends one typed code entry to the document. A blank code adds nothing, and the list is
        /// created on first use. Repeated calls accumulate entries without checking for duplicates.
        /// </summary>
        private static void SetDocumentType(
            TDocument.TDocument document,
            TDocument.DocumentCodeType documentCodeType,
            string documentCodeValue)
        {
            if (string.IsNullOrWhiteSpace(documentCodeValue)) return;

            // The target is the nullable enum, and the result is stored as-is in DocumentCode.
            DDocument_v026.DDocument? documentCode = documentCodeValue.GetEnumValueByXmlEnumValue<DDocument_v026.DDocument?>();
            var documentType = new TDocument.DocumentTypes
            {
                DocumentCodeType = documentCodeType,
                DocumentCode = documentCode,
            };
            document.DocumentTypes ??= new List<TDocument.DocumentTypes>();
            document.DocumentTypes.Add(documentType);
        }

        protected override string OBJECT_XSD => TObject.XSD;

        /// <summary>
        /// A new dictionary is built on every call, so callers can modify the result without
        /// affecting later calls.
        /// </summary>
        protected override Dictionary<XmlObjectType, Type> GetObjectTypesDict()
        {
            return new()
            {
                { XmlObjectType.BasicObject, typeof(TObject.TBasicObject) },
                { XmlObjectType.EGRNRequestObject, typeof(TObject.TEGRNRequestObject) },
                { XmlObjectType.InterdepObject, typeof(TObject.TInterdepObject) },
                { XmlObjectType.Object, typeof(TObject.TObject) },
                { XmlObjectType.PikObject, typeof(TObject.TPikObject) }
            };
        }

        protected override async Task FillEgrnObjectAsync(
            Protocol parentProtocol, Smev3OutData outData, DataSet data,
            IBasicObject basicObject, XmlObjectType objectType, IEnumerable<ObjectComponent> components,
            CancellationToken cancellationToken)
        {
            // Narrows the version-neutral interface to the v1.2.2 base class. An object of any
            // other class throws InvalidCastException here.
            var obj = (TObject.TBasicObject)basicObject;
            await FillEgrnObjectAsync(parentProtocol, outData, data, obj, objectType, components, cancellationToken)
                .ConfigureAwait(false);
        }

        private async Task FillEgrnObjectAsync(
            Protocol parentProtocol, Smev3OutData outData, DataSet data,
            TObject.TBasicObject basicObject, XmlObjectType objectType, IEnumerable<ObjectComponent> components,
            CancellationToken cancellationToken)
        {
            // The id cell is first converted to a Guid and then to a string, so it must hold a
            // value that converts to a Guid.
            basicObject.ID = data.GetCellValue(0, 0, "id").To<Guid>().To<string>();
            basicObject.ObjectTypeCode = data.GetCellValue(0, 0, "object_type_code").To<string>();
            // Uses the inherited generic helper with the v1.2.2 cadastral types, so the concrete
            // class depends on objectType through GetCadastralNumberTypesDict.
            basicObject.CadastralNumber =
                GetCadastralNumber<TObject.TCadastralNumberBase, TObject.CadastralNumberType>(
                    parentProtocol,
                    objectType, data);
            // Notes are always requested, before and independent of the component list.
            basicObject.Notes = await GetObjectNotesAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            // Components are applied in the order given and unknown ones are ignored. A repeated
            // component fetches its data again and overwrites the earlier value.
            foreach (var component in components)
            {
                switch (component)
                {
                    case ObjectComponent.CustomTypeDesc:
                        basicObject.CustomTypeDesc = data.GetCellValue(0, 0, "custom_type_desc").To<string>();
                        break;
                    case ObjectComponent.Address:
                        basicObject.Address = await GetObjectAddressAsync(parentProtocol, outData, data, cancellationToken)
                            .ConfigureAwait(false);
                        break;
                    case ObjectComponent.PhysicalProperties:
                        basicObject.PhysicalProperties = GetPhysicalProperties(data);
                        break;
                }
            }
        }

        /// <summary>
        /// BasicObject and PikObject share the base cadastral class, and InterdepObject and Object
        /// share TCadastralNumber. Only the request object gets its own class.
        /// </summary>
        protected override Dictionary<XmlObjectType, Type> GetCadastralNumberTypesDict()
        {
            return new()
            {
                { XmlObjectType.BasicObject, typeof(TObject.TCadastralNumberBase) },
                { XmlObjectType.EGRNRequestObject, typeof(TObject.TRequestCadastralNumber) },
                { XmlObjectType.InterdepObject, typeof(TObject.TCadastralNumber) },
                { XmlObjectType.Object, typeof(TObject.TCadastralNumber) },
                { XmlObjectType.PikObject, typeof(TObject.TCadastralNumberBase) },
            };
        }

        private TObject.TObjectPhysicalProperties GetPhysicalProperties(DataSet data)
        {
            return GetPhysicalProperties<TObject.TObjectPhysicalProperties, TObject.TPhysicalValue,
                DUnitType_v026.DUnitType, TObject.TPhysicalValueType>(data);
        }

        /// <summary>
        /// Several measures share one class. Area and Square both use the area value, and Length,
        /// Perimeter and Floors use the length value.
        /// </summary>
        protected override Dictionary<PhysicalValueType, Type> GetPhysicalValueObjTypeDict()
        {
            return new Dictionary<PhysicalValueType, Type>()
            {
                { PhysicalValueType.Area, typeof(TObject.TAreaPhysicalValue) },
                { PhysicalValueType.Square, typeof(TObject.TAreaPhysicalValue) },
                { PhysicalValueType.Length, typeof(TObject.TLengthPhysicalValue) },
                { PhysicalValueType.Perimeter, typeof(TObject.TLengthPhysicalValue) },
                { PhysicalValueType.Multiplicity, typeof(TObject.TPhysicalValue) },
                { PhysicalValueType.Floors, typeof(TObject.TLengthPhysicalValue) },
                { PhysicalValueType.Volume, typeof(TObject.TVolumePhysicalValue) },
                { PhysicalValueType.AssessedValue, typeof(TObject.TMoneyPhysicalValue) }
            };
        }

        private async Task<List<TAddress.TAddress>> GetObjectAddressAsync(Protocol parentProtocol, Smev3OutData outData,
            DataSet data,
            CancellationToken cancellationToken)
        {
            // An empty link table gives null. A table with rows but no usable links still calls
            // the loader with an empty list.
            if (data.Tables[1].Rows.Count == 0) return null;
            // Keeps only positive link_adr values. For example, rows 5, null, 0 and 7 give [5, 7].
            var linkAdrList = data.Tables[1].Rows.Cast<DataRow>().Select(row => row["link_adr"].To<int?>())
                .Where(i => i.HasValue && i.Value > 0).Select(i => i.Value).ToList();
            Dictionary<string, TAddress.TAddress> dict = await GetEgrnAddressAsync<TAddress.TAddress>(parentProtocol, outData, linkAdrList, cancellationToken).ConfigureAwait(false);
            // Only the address objects are kept; the dictionary keys are discarded.
            return dict.Select(pair => pair.Value).ToList();
        }

        private async Task<TObject.TObjectNotes> GetObjectNotesAsync(Protocol parentProtocol, Smev3OutData outData,
            DataSet data,
            CancellationToken cancellationToken)
        {
            var notes = await GetObjectNoteElementListAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            // An empty note list gives null rather than an empty notes element.
            if (notes.Count == 0) return null;
            var objectNotes = new TObject.TObjectNotes()
            {
                NoteGroup = new TObject.TObjectNotesNoteGroup { Any = notes }
            };
            return objectNotes;
        }
    }
}
