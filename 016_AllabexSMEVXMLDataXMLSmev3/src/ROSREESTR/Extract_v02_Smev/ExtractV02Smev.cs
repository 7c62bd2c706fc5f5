using System.Xml.Serialization;
using TCommonTypesObjectsV02 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;
using TRightRecordsAboutProperty_ChildrenRecords_Right = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02.RightRecordsAboutProperty_ChildrenRecords_Right;
using TDictV02 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TDictV02;
using TRightHolderOutV02 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TRightHolderOutV02;
using TRightHoldersOut = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TRightHolderOutV02.RightHoldersOut;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev
{
    public partial class ExtractV02Smev
    {
        /// <summary>
        /// Выписка по объекту недвижимости о зарегистрированных вещных правах и ограничениях (обременениях) прав на объект недвижимости
        /// </summary>
        public abstract class ExtractAboutProperty<TRestrictRecordsBaseParams, TRestrictRecord, TRestrictionsEncumbrancesData>
            : BaseExtract<TCommonTypesObjectsV02.RightRecordsAboutProperty, TCommonTypesObjectsV02.RightRecordsAboutProperty_RightRecord, TRestrictRecordsBaseParams, TRestrictRecord, TRestrictionsEncumbrancesData>
            , IExtractAboutProperty<TRestrictRecordsBaseParams, TRestrictRecord, TRestrictionsEncumbrancesData>
            where TRestrictRecordsBaseParams : IBaseRestrictRecords<TRestrictRecord, TRestrictionsEncumbrancesData>
            where TRestrictRecord : IBaseRestrictRecord<TRestrictionsEncumbrancesData>
            where TRestrictionsEncumbrancesData : IBaseRestrictionsEncumbrancesData
        {

        }

        /// <summary>
        /// Выписка по объекту недвижимости о зарегистрированных вещных правах и ограничениях (обременениях) прав на объект недвижимости
        /// </summary>
        public abstract class ExtractAboutProperty : ExtractAboutProperty<TCommonTypesObjectsV02.RestrictRecordsBaseParams, TCommonTypesObjectsV02.RestrictRecordType, TCommonTypesObjectsV02.RestrictionsEncumbrancesData>
        {

        }

        /// <summary>
        /// Кадастровая выписка о зарегистрированных правах на объект недвижимости, в том числе: выписка о зарегистрированных правах; кадастровая выписка; выписка о переходе прав на объект недвижимости
        /// </summary>
        public abstract class ExtractBaseParams<TRestrictRecordsBaseParams, TRestrictRecord, TRestrictionsEncumbrancesData>
            : BaseExtract<TCommonTypesObjectsV02.RightRecordsBaseParams, TCommonTypesObjectsV02.RightRecordsBaseParams_RightRecord, TRestrictRecordsBaseParams, TRestrictRecord, TRestrictionsEncumbrancesData>,
            IExtractBaseParams<TRestrictRecordsBaseParams, TRestrictRecord, TRestrictionsEncumbrancesData>
            where TRestrictRecordsBaseParams : IBaseRestrictRecords<TRestrictRecord, TRestrictionsEncumbrancesData>
            where TRestrictRecord : IBaseRestrictRecord<TRestrictionsEncumbrancesData>
            where TRestrictionsEncumbrancesData : IBaseRestrictionsEncumbrancesData
        {
            
        }

        /// <summary>
        /// Кадастровая выписка о зарегистрированных правах на объект недвижимости, в том числе: выписка о зарегистрированных правах; кадастровая выписка; выписка о переходе прав на объект недвижимости
        /// </summary>
        public abstract class ExtractBaseParams : ExtractBaseParams<TCommonTypesObjectsV02.RestrictRecordsBaseParams, TCommonTypesObjectsV02.RestrictRecordType, TCommonTypesObjectsV02.RestrictionsEncumbrancesData>
        {

        }

        /// <summary>
        /// Typed view over BaseExtract. Both typed and untyped properties read and write the same
        /// backing values, so callers may use either. Values stored through the untyped interface
        /// must still match the type arguments here.
        /// </summary>
        public abstract class BaseExtract<TRightRecords, TRightRecord, TRestrictRecords, TRestrictRecord, TRestrictionsEncumbrancesData>
            : BaseExtract, IBaseExtract<TRightRecords, TRightRecord, TRestrictRecords, TRestrictRecord, TRestrictionsEncumbrancesData>
            where TRightRecords : IBaseRightRecords<TRightRecord>
            where TRightRecord : IBaseRightRecord
            where TRestrictRecords : IBaseRestrictRecords<TRestrictRecord, TRestrictionsEncumbrancesData>
            where TRestrictRecord : IBaseRestrictRecord<TRestrictionsEncumbrancesData>
            where TRestrictionsEncumbrancesData : IBaseRestrictionsEncumbrancesData
        {
            /// <summary>
            /// Сведения об ограничениях прав и обременениях объекта недвижимости	Рег
            /// Обязательный элемент
            /// </summary>
            [XmlIgnore]
            public new virtual TRestrictRecords RestrictRecords
            {
                // Stored in the untyped base property, so a value set through IBaseExtract that is
                // not a TRestrictRecords makes this cast throw InvalidCastException. Null passes
                // through as null.
                get { return (TRestrictRecords)base.RestrictRecords; }
                set { base.RestrictRecords = value; }
            }

            /// <summary>
            /// Сведения о зарегистрированных правах на объект недвижимости	Рег
            /// Обязательный элемент
            /// </summary>
            [XmlIgnore]
            public new virtual TRightRecords RightRecords
            {
                // Same rule as RestrictRecords: the base value must be a TRightRecords or null, or
                // this cast throws.
                get { return (TRightRecords)base.RightRecords; }
                set { base.RightRecords = value; }
            }
        }

        /// <summary>
        /// Holds the untyped values that the generic subclass exposes as typed ones. All members
        /// carry XmlIgnore, so none of them is written or read by XmlSerializer from this class.
        /// </summary>
        public abstract class BaseExtract : IBaseExtract
        {
            /// <summary>
            /// Статус записи об объекте недвижимости в ЕГРН	Рег
            /// Обязательный элемент
            /// </summary>
            [XmlIgnore]
            public abstract string Status { get; set; }

            /// <summary>
            /// Backing value for the typed RestrictRecords in the generic subclass.
            /// </summary>
            [XmlIgnore]
            public IBaseRestrictRecords RestrictRecords { get; set; }
            /// <summary>
            /// Backing value for the typed RightRecords in the generic subclass.
            /// </summary>
            [XmlIgnore]
            public IBaseRightRecords RightRecords { get; set; }
        }

        /// <summary>
        /// Adds nothing to BaseObjectRecord&lt;TCadLinks&gt;; it exists to tie the record to
        /// IBaseObjectRecordBaseParams.
        /// </summary>
        public abstract class BaseObjectRecordBaseParams<TCadLinks> : BaseObjectRecord<TCadLinks>, IBaseObjectRecordBaseParams<TCadLinks>
            where TCadLinks : TCommonTypesObjectsV02.ICadLinks
        {

        }

        /// <summary>
        /// Adds nothing to BaseObjectRecord&lt;TCadLinks&gt;; it exists to tie the record to
        /// IBaseObjectRecordAboutProperty.
        /// </summary>
        public abstract class BaseObjectRecordAboutProperty<TCadLinks> : BaseObjectRecord<TCadLinks>, IBaseObjectRecordAboutProperty<TCadLinks>
            where TCadLinks : TCommonTypesObjectsV02.ICadLinks
        {

        }

        /// <summary>
        /// Typed view of CadLinks over the untyped base property. Both names share one backing
        /// value.
        /// </summary>
        public abstract class BaseObjectRecord<TCadLinks> : BaseObjectRecord, IBaseObjectRecord<TCadLinks>
            where TCadLinks : TCommonTypesObjectsV02.ICadLinks
        {
            /// <summary>
            /// Реквизиты записи о правообладателе объекта недвижимости	Рег
            /// Обязательный элемент
            /// </summary>
            [XmlIgnore]
            public new virtual TCadLinks CadLinks
            {
                // The base value must be a TCadLinks or null. Any other ICadLinks set through
                // IBaseObjectRecord makes this cast throw.
                get { return (TCadLinks)base.CadLinks; }
                set { base.CadLinks = value; }
            }
        }

        /// <summary>
        /// The abstract members are left to the concrete record classes. CadLinks is a plain
        /// property so the generic subclass can expose it typed.
        /// </summary>
        public abstract class BaseObjectRecord : IBaseObjectRecord
        {
            
            /// <summary>
            /// Реквизиты записи о правообладателе объекта недвижимости	Рег
            /// Обязательный элемент
            /// </summary>
            [XmlIgnore]
            public abstract TCommonTypesObjectsV02.RecordInfo RecordInfo { get; set; }

            /// <summary>
            /// Информация о кадастровой стоимости	Рег
            /// Опциональный элемент
            /// </summary>
            [XmlIgnore]
            public abstract TCommonTypesObjectsV02.Cost Cost { get; set; }

            /// <summary>
            /// Backing value for the typed CadLinks in the generic subclass.
            /// </summary>
            [XmlIgnore]
            public TCommonTypesObjectsV02.ICadLinks CadLinks { get; set; }

            /// <summary>
            /// Особые отметки об объекте недвижимости	Рег
            /// Опциональный элемент
            /// </summary>
            [XmlIgnore]
            public abstract string SpecialNotes { get; set; }
        }

        /// <summary>
        /// Typed list view over the untyped wrapper in BaseRestrictRecords. Both properties share
        /// one list.
        /// </summary>
        public abstract class BaseRestrictRecords<TRestrictRecord, TBaseRestrictionsEncumbrancesData> : BaseRestrictRecords, IBaseRestrictRecords<TRestrictRecord, TBaseRestrictionsEncumbrancesData>
            where TRestrictRecord : IBaseRestrictRecord<TBaseRestrictionsEncumbrancesData>
            where TBaseRestrictionsEncumbrancesData : IBaseRestrictionsEncumbrancesData
        {
            /// <summary>
            /// Перечень записей об ограничениях прав и обременениях объекта недвижимости из 1-го и более
            /// Обязательный элемент
            /// </summary>
            [XmlIgnore]
            public new virtual List<TRestrictRecord> RestrictRecordList
            {
                // Reads the same list the base property holds, so changes made here show through
                // the base property too. The list must have been stored as List<TRestrictRecord>;
                // one built with another record type makes the cast inside GetList throw. A null
                // wrapper gives null.
                get { return base.RestrictRecordList?.GetList<TRestrictRecord>(); }
                // Wraps the given list without copying it. Assigning null leaves a non-null
                // wrapper around null, and the getter then returns null.
                set { base.RestrictRecordList = ListInterface<IBaseRestrictRecord>.FromList<TRestrictRecord>(value); }
            }
        }

        /// <summary>
        /// Holds the list as ListInterface so that any record type can be stored without knowing
        /// the type argument.
        /// </summary>
        public abstract class BaseRestrictRecords : IBaseRestrictRecords
        {
            /// <summary>
            /// Перечень записей об ограничениях прав и обременениях объекта недвижимости из 1-го и более
            /// Обязательный элемент
            /// </summary>
            [XmlIgnore]
            public ListInterface<IBaseRestrictRecord> RestrictRecordList { get; set; }
        }

        /// <summary>
        /// Typed view of RestrictionsEncumbrancesData over the untyped base property. Both names
        /// share one backing value.
        /// </summary>
        public abstract class BaseRestrictRecord<TBaseRestrictionsEncumbrancesData> : BaseRestrictRecord, IBaseRestrictRecord<TBaseRestrictionsEncumbrancesData>
            where TBaseRestrictionsEncumbrancesData : IBaseRestrictionsEncumbrancesData
        {
            /// <summary>
            /// Данные об ограничениях прав и обременениях объекта недвижимости
            /// Обязательный элемент
            /// </summary>
            [XmlIgnore]
            public new virtual TBaseRestrictionsEncumbrancesData RestrictionsEncumbrancesData
            {
                // The base value must be a TBaseRestrictionsEncumbrancesData or null. Any other
                // implementation set through IBaseRestrictRecord makes this cast throw.
                get { return (TBaseRestrictionsEncumbrancesData)base.RestrictionsEncumbrancesData; }
                set { base.RestrictionsEncumbrancesData = value; }
            }
        }

        /// <summary>
        /// RecordInfo is abstract and left to the concrete record. RestrictionsEncumbrancesData is
        /// a plain property so the generic subclass can expose it typed.
        /// </summary>
        public abstract class BaseRestrictRecord : IBaseRestrictRecord
        {
            /// <summary>
            /// Typed here as RegistrationDate, not RecordInfo as in IBaseObjectRecord.
            /// </summary>
            [XmlIgnore]
            public abstract TCommonTypesObjectsV02.RegistrationDate RecordInfo { get; set; }

            /// <summary>
            /// Данные об ограничениях прав и обременениях объекта недвижимости
            /// Обязательный элемент
            /// </summary>
            [XmlIgnore]
            public IBaseRestrictionsEncumbrancesData RestrictionsEncumbrancesData { get; set; }
        }

        /// <summary>
        /// Common shape for restriction data. Both members are abstract and left to the concrete
        /// types.
        /// </summary>
        public abstract class BaseRestrictionsEncumbrancesData : IBaseRestrictionsEncumbrancesData
        {
            /// <summary>
            /// Номер записи об ограничении (обременении)
            /// Обязательный элемент
            /// </summary>
            [XmlIgnore]
            public abstract string RestrictionEncumbranceNumber { get; set; }
            
            /// <summary>
            /// Вид/Форма документа служащие основанием для ограничения прав и обязательств
            /// Обязательный элемент
            /// ((Dict (tns:ObjRestrictionsEncumbrancesType)) На 
            /// Ссылка на запись в словаре, содержащую сведения вида документа служащие основанием для совершения заявленных действий, например Договор, Решение суда, Соглашение и т.п.)
            /// </summary>
            [XmlIgnore]
            public abstract TDictV02.Dict RestrictionEncumbranceType { get; set; }

        }

        /// <summary>
        /// Typed list view over the untyped wrapper in BaseRightRecords. Both properties share one
        /// list.
        /// </summary>
        public abstract class BaseRightRecords<TRightRecord> : BaseRightRecords, IBaseRightRecords<TRightRecord>
            where TRightRecord : IBaseRightRecord
        {
            /// <summary>
            /// Перечень записей о зарегистрированных правах объекта недвижимости из 1-го и более
            /// Обязательный элемент
            /// </summary>
            [XmlIgnore]
            public new virtual List<TRightRecord> RightRecordList
            {
                // Reads the same list the base property holds, so changes made here show through
                // the base property too. The list must have been stored as List<TRightRecord>; one
                // built with another record type makes the cast inside GetList throw. A null
                // wrapper gives null.
                get { return base.RightRecordList?.GetList<TRightRecord>(); }
                // Wraps the given list without copying it. Assigning null leaves a non-null
                // wrapper around null, and the getter then returns null.
                set { base.RightRecordList = ListInterface<IBaseRightRecord>.FromList<TRightRecord>(value); }
            }
        }

        /// <summary>
        /// Holds the list as ListInterface so that any right record type can be stored without
        /// knowing the type argument.
        /// </summary>
        public abstract class BaseRightRecords : IBaseRightRecords
        {
            /// <summary>
            /// Перечень записей о зарегистрированных правах объекта недвижимости из 1-го и более
            /// Обязательный элемент
            /// </summary>
            [XmlIgnore]
            public ListInterface<IBaseRightRecord> RightRecordList { get; set; }
        }

        public interface IBaseExtract
        {
            /// <summary>
            /// Статус записи об объекте недвижимости в ЕГРН	Рег
            /// Обязательный элемент
            /// </summary>
            string Status { get; set; }

            /// <summary>
            /// Сведения об ограничениях прав и обременениях объекта недвижимости	Рег
            /// Обязательный элемент
            /// </summary>
            IBaseRestrictRecords RestrictRecords { get; set; }

            /// <summary>
            /// Сведения о зарегистрированных правах на объект недвижимости	Рег
            /// Обязательный элемент
            /// </summary>
            IBaseRightRecords RightRecords { get; set; }
        }

        /// <summary>
        /// Hides the untyped members of IBaseExtract with typed ones. An implementer must make both
        /// views return the same values.
        /// </summary>
        public interface IBaseExtract<TRightRecords, TRightRecord, TRestrictRecords, TRestrictRecord, TRestrictionsEncumbrancesData> : IBaseExtract
            where TRightRecords : IBaseRightRecords<TRightRecord>
            where TRightRecord : IBaseRightRecord
            where TRestrictRecords : IBaseRestrictRecords<TRestrictRecord, TRestrictionsEncumbrancesData>
            where TRestrictRecord : IBaseRestrictRecord<TRestrictionsEncumbrancesData>
            where TRestrictionsEncumbrancesData : IBaseRestrictionsEncumbrancesData
        {
            /// <summary>
            /// Сведения об ограничениях прав и обременениях объекта недвижимости	Рег
            /// Обязательный элемент
            /// </summary>
            new TRestrictRecords RestrictRecords { get; set; }

            /// <summary>
            /// Сведения о зарегистрированных правах на объект недвижимости	Рег
            /// Обязательный элемент
            /// </summary>
            new TRightRecords RightRecords { get; set; }
        }

        public interface IBaseObjectRecord
        {
            /// <summary>
            /// Реквизиты записи о правообладателе объекта недвижимости	Рег
            /// Обязательный элемент
            /// </summary>
            TCommonTypesObjectsV02.RecordInfo RecordInfo { get; set; }

            /// <summary>
            /// Информация о кадастровой стоимости	Рег
            /// Опциональный элемент
            /// </summary>
            TCommonTypesObjectsV02.Cost Cost { get; set; }

            /// <summary>
            /// Реквизиты записи о правообладателе объекта недвижимости	Рег
            /// Обязательный элемент
            /// </summary>
            TCommonTypesObjectsV02.ICadLinks CadLinks { get; set; }

            /// <summary>
            /// Особые отметки об объекте недвижимости	Рег
            /// Опциональный элемент
            /// </summary>
            string SpecialNotes { get; set; }
        }

        /// <summary>
        /// Hides the untyped CadLinks with a typed one. Both must return the same value.
        /// </summary>
        public interface IBaseObjectRecord<TCadLinks> : IBaseObjectRecord
            where TCadLinks : TCommonTypesObjectsV02.ICadLinks
        {
            /// <summary>
            /// Реквизиты записи о правообладателе объекта недвижимости	Рег
            /// Обязательный элемент
            /// </summary>
            new TCadLinks CadLinks { get; set; }
        }

        public interface IBaseRestrictRecords
        {
            /// <summary>
            /// Перечень записей об ограничениях прав и обременениях объекта недвижимости из 1-го и более
            /// Обязательный элемент
            /// </summary>
            ListInterface<IBaseRestrictRecord> RestrictRecordList { get; set; }
        }

        /// <summary>
        /// Exposes the list as List&lt;TRestrictRecord&gt;, while the base interface exposes the
        /// ListInterface wrapper over the same items.
        /// </summary>
        public interface IBaseRestrictRecords<TRestrictRecord, TBaseRestrictionsEncumbrancesData> : IBaseRestrictRecords
            where TRestrictRecord : IBaseRestrictRecord<TBaseRestrictionsEncumbrancesData>
            where TBaseRestrictionsEncumbrancesData : IBaseRestrictionsEncumbrancesData
        {
            /// <summary>
            /// Перечень записей об ограничениях прав и обременениях объекта недвижимости из 1-го и более
            /// Обязательный элемент
            /// </summary>
            new List<TRestrictRecord> RestrictRecordList { get; set; }
        }

        public interface IBaseRestrictRecord
        {
            /// <summary>
            /// Typed as RegistrationDate, the same as in IBaseRightRecord.
            /// </summary>
            TCommonTypesObjectsV02.RegistrationDate RecordInfo { get; set; }

            /// <summary>
            /// Данные об ограничениях прав и обременениях объекта недвижимости
            /// Обязательный элемент
            /// </summary>
            IBaseRestrictionsEncumbrancesData RestrictionsEncumbrancesData { get; set; }
        }

        /// <summary>
        /// Hides the untyped RestrictionsEncumbrancesData with a typed one. Both must return the
        /// same value.
        /// </summary>
        public interface IBaseRestrictRecord<TBaseRestrictionsEncumbrancesData> : IBaseRestrictRecord
            where TBaseRestrictionsEncumbrancesData : IBaseRestrictionsEncumbrancesData
        {
            /// <summary>
            /// Данные об ограничениях прав и обременениях объекта недвижимости
            /// Обязательный элемент
            /// </summary>
            new TBaseRestrictionsEncumbrancesData RestrictionsEncumbrancesData { get; set; }
        }

        public interface IBaseRestrictionsEncumbrancesData
        {
            /// <summary>
            /// Номер записи об ограничении (обременении)
            /// Обязательный элемент
            /// </summary>
            string RestrictionEncumbranceNumber { get; set; }

            /// <summary>
            /// Вид/Форма документа служащие основанием для ограничения прав и обязательств
            /// Обязательный элемент
            /// ((Dict (tns:ObjRestrictionsEncumbrancesType)) На 
            /// Ссылка на запись в словаре, содержащую сведения вида документа служащие основанием для совершения заявленных действий, например Договор, Решение суда, Соглашение и т.п.)
            /// </summary>
            TDictV02.Dict RestrictionEncumbranceType { get; set; }
        }

        public interface IBaseRightRecords
        {
            /// <summary>
            /// Перечень записей о зарегистрированных правах объекта недвижимости из 1-го и более
            /// Обязательный элемент
            /// </summary>
            ListInterface<IBaseRightRecord> RightRecordList { get; set; }
        }

        /// <summary>
        /// Exposes the list as List&lt;TRightRecord&gt;, while the base interface exposes the
        /// ListInterface wrapper over the same items.
        /// </summary>
        public interface IBaseRightRecords<TRightRecord> : IBaseRightRecords
            where TRightRecord : IBaseRightRecord
        {
            /// <summary>
            /// Перечень записей о зарегистрированных правах объекта недвижимости из 1-го и более
            /// Обязательный элемент
            /// </summary>
            new List<TRightRecord> RightRecordList { get; set; }
        }

        /// <summary>
        /// Holds no list, so right records need no typed counterpart interface.
        /// </summary>
        public interface IBaseRightRecord
        {
            /// <summary>
            /// Реквизиты записи о правообладателе объекта недвижимости	Рег
            /// Обязательный элемент
            /// </summary>
            TCommonTypesObjectsV02.RegistrationDate RecordInfo { get; set; }

            /// <summary>
            /// Сведения о зарегистрированном праве на объект	Рег
            /// Обязательный элемент
            /// </summary>
            TCommonTypesObjectsV02.RightDataReinstatement RightData { get; set; }

            /// <summary>
            /// Сведения о правообладателях	Рег
            /// Обязательный элемент
            /// </summary>
            TRightHolderOutV02.RightHoldersOut RightHolders { get; set; }
        }
    }

    //небольшой конвертер List из интерфейсов
    public class ListInterface<TInterface>
    {
        /// <summary>
        /// Held as the non-generic IList so that one field can carry a List&lt;T&gt; of any T that
        /// implements TInterface.
        /// </summary>
        readonly private IList _list;

        /// <summary>
        /// Private, so every instance goes through FromList and the stored list's items always
        /// implement TInterface.
        /// </summary>
        private ListInterface(IList list)
        {
            _list = list;
        }

        public static ListInterface<TInterface> FromList<T>(List<T> list) where T : TInterface
        {
            // Keeps the caller's list by reference, and a null list is stored as null. The
            // constraint T : TInterface is checked only here; after this the element type is known
            // only to the runtime.
            return new ListInterface<TInterface>(list);
        }

        public List<T> GetList<T>() where T : TInterface
        {
            // Returns the same list instance that was stored, not a copy, so edits through the
            // typed view are seen by every other holder of this wrapper. T must be the exact
            // element type the list was created with. A List<Derived> cannot be cast to
            // List<Base>, so any other T throws InvalidCastException even if it implements
            // TInterface. A wrapped null comes back as null.
            return (List<T>)_list;
        }

        public static implicit operator List<TInterface>(ListInterface<TInterface> listInterface)
        {
            // Returns a new list built from the stored one, so adding or removing items on the
            // result never reaches the wrapped list. A null wrapper or a wrapped null both give
            // null. Items are cast one by one as the new list is built, which cannot fail because
            // every item was typed T, and T implements TInterface.
            return listInterface?._list?.Cast<TInterface>().ToList();
        }
    }
}
