using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using DATA = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    /// <summary>
    /// Импорт данных из ответа ЕГРН.
    /// </summary>
    public abstract class EgrnInfoLoader : IEgrnInfoLoader
    {
        /// <summary>
        /// Виды запрашиваемых выписок.
        /// </summary>
        protected enum EgrnExtractType
        {
            /// <summary>
            /// Запрашиваемая выписка - Дома.
            /// </summary>
            ExtractAboutPropertyBuildV02 = 1,
            /// <summary>
            /// Запрашиваемая выписка - Машиноместа.
            /// </summary>
            ExtractAboutPropertyCarParkingSpaceV02 = 2,
            /// <summary>
            /// Запрашиваемая выписка - Сооружения, ОИ.
            /// </summary>
            ExtractAboutPropertyConstructionV02 = 3,
            /// <summary>
            /// Запрашиваемая выписка - Участки.
            /// </summary>
            ExtractAboutPropertyLandV02 = 4,
            /// <summary>
            /// Запрашиваемая выписка - Объекты незавершенного строительства.
            /// </summary>
            ExtractAboutPropertyPropertyComplexV02 = 5,
            /// <summary>
            /// Запрашиваемая выписка - Комнаты.
            /// </summary>
            ExtractAboutPropertyRoomV02 = 6,
            /// <summary>
            /// Запрашиваемая выписка - ОНС.
            /// </summary>
            ExtractAboutPropertyUnderConstructionV02 = 7,
            /// <summary>
            /// Выписка об ЕНДО.
            /// </summary>
            ExtractAboutPropertyUnifiedRealEstateComplexV02 = 8,
            /// <summary>
            /// Выписка об основных характеристиках и зарегистрированных правах на объект недвижимости - Дома.
            /// </summary>
            ExtractBaseParamsBuildV02 = 9,
            /// <summary>
            /// Выписка об основных характеристиках и зарегистрированных правах на объект недвижимости - Машиноместа.
            /// </summary>
            ExtractBaseParamsCarParkingSpaceV02 = 10,
            /// <summary>
            /// Выписка об основных характеристиках и зарегистрированных правах на объект недвижимости - Сооружения, ОИ.
            /// </summary>
            ExtractBaseParamsConstructionV02 = 11,
            /// <summary>
            /// Выписка об основных характеристиках и зарегистрированных правах на объект недвижимости - Участки.
            /// </summary>
            ExtractBaseParamsLandV02 = 12,
            /// <summary>
            /// Выписка об основных характеристиках и зарегистрированных правах на объект недвижимости - Объекты незавершенного строительства.
            /// </summary>
            ExtractBaseParamsPropertyComplexV02 = 13,
            /// <summary>
            /// Выписка об основных характеристиках и зарегистрированных правах на объект недвижимости - Комнаты.
            /// </summary>
            ExtractBaseParamsRoomV02 = 14,
            /// <summary>
            /// Выписка об основных характеристиках и зарегистрированных правах на объект недвижимости - ОНС.
            /// </summary>
            ExtractBaseParamsUnderConstructionV02 = 15,
            /// <summary>
            /// Выписка об ОХиЗП на ЕНДО.
            /// </summary>
            ExtractBaseParamsUnifiedRealEstateComplexV02 = 16,
            /// <summary>
            /// Сведения об объекте недвижимости - Кадастровая стоимость.
            /// </summary>
            ExtractCadastralValuePropertyV02 = 17
        }
        /// <summary>
        /// Типы справочников.
        /// </summary>
        protected enum DictType
        {
            /// <summary>
            /// Вид права.
            /// </summary>
            RIGHT_TYPE,
            /// <summary>
            /// Вид номера.
            /// </summary>
            NUM_TYPE,
            /// <summary>
            /// Вид объекта недвижимости.
            /// </summary>
            OBJ_TYPE,
            /// <summary>
            /// Вид земельного участка.
            /// </summary>
            OBJ_SUBTYPE,
            /// <summary>
            /// Вид разрешённого использования.
            /// </summary>
            LAND_USE,
            /// <summary>
            /// ВРИ по приказу №540 (до 01.01.2015).
            /// </summary>
            LAND_USE_540,
            /// <summary>
            /// Категория земель.
            /// </summary>
            LAND_CATEG,
            /// <summary>
            /// Назначение здания.
            /// </summary>
            BUILD_PURPOSE_TYPE,
            /// <summary>
            /// Назначение помещения.
            /// </summary>
            ROOM_PURPOSE_TYPE,
            /// <summary>
            /// Тип площади
            /// </summary>
            AREA_TYPE,
            /// <summary>
            /// Тип адреса
            /// </summary>
            ADDRESS_TYPE
        }

        /// <summary>
        /// Наименования таблиц в DataSet'е.
        /// </summary>
        protected const string EGRN_OBJECT = "egrn_object";
        /// <summary>
        /// Наименования таблиц в DataSet'е.
        /// </summary>
        protected const string EGRN_OBJECT_APP = "egrn_object_app";
        /// <summary>
        /// Наименования таблиц в DataSet'е.
        /// </summary>
        protected const string EGRN_OBJECT_PARAM = "egrn_object_param";
        /// <summary>
        /// Наименования таблиц в DataSet'е.
        /// </summary>
        protected const string EGRN_OBJECT_RIGHT = "egrn_object_right";
        /// <summary>
        /// Наименования таблиц в DataSet'е.
        /// </summary>
        protected const string EGRN_OBJECT_RIGHT_HOLDER = "egrn_object_right_holder";
        /// <summary>
        /// Наименования таблиц в DataSet'е.
        /// </summary>
        protected const string EGRN_OBJECT_OLD_NUM = "egrn_object_old_num";
        /// <summary>
        /// Наименования таблиц в DataSet'е.
        /// </summary>
        protected const string EGRN_DICT_TYPE = "egrn_dict_type";
        /// <summary>
        /// Наименования таблиц в DataSet'е.
        /// </summary>
        protected const string EGRN_DICT = "egrn_dict";

        /// <summary>
        /// Тип единицы измерения.
        /// </summary>
        protected enum AreaUnit
        {
            /// <summary>
            /// Квадратный метр.
            /// </summary>
            KV_M = 1,
            /// <summary>
            /// Гектар.
            /// </summary>
            GA = 2,
            /// <summary>
            /// Квадратный километр
            /// </summary>
            KV_KM = 3,
        }

        /// <summary>
        /// Тип параметра.
        /// </summary>
        private enum ObjectParamValType
        {
            /// <summary>
            /// varchar(4000).
            /// </summary>
            VAL_VARCHAR = 1,
            /// <summary>
            /// Числовое значение.
            /// </summary>
            VAL_DECIMAL = 2,
            /// <summary>
            /// Дата + время.
            /// </summary>
            VAL_DATETIME = 3,
            /// <summary>
            /// Целое число
            /// </summary>
            VAL_INT = 4,
            /// <summary>
            /// Строка из какого-то справочника.
            /// </summary>
            VAL_LINK_DICT = 5
        }

        /// <summary>
        /// Вид объекта правообладателя.
        /// </summary>
        protected enum ObjectRightHolderType
        {
            AnotherRight_AparthouseOwners = 1,
            AnotherRight_BondsHoldersOut = 2,
            AnotherRight_CertificatesHoldersOut = 3,
            AnotherRight_EquityParticipantsInfo = 4,
            AnotherRight_InvestmentUnitOwnerOut = 5,
            AnotherRight_NotEquityParticipantsInfo = 6,
            AnotherRight_OtherSubject = 7,
            AnotherRight_Partnership = 8,
            IndividualOut = 9,
            LegalEntityOut_GovementEntity = 10,
            LegalEntityOut_NotResidentOut = 11,
            LegalEntityOut_ResidentOut = 12,
            PublicFormations_ForeignPublic = 13,
            PublicFormations_Municipality = 14,
            PublicFormations_Russia = 15,
            PublicFormations_SubjectOfRf = 16,
            PublicFormations_UnionState = 17,
            PublicServitude = 18,
            RightHolderOutUndefined = 19,
        }

        /// <summary>
        /// Тип объекта об обременении.
        /// </summary>
        protected enum ObjectRightType
        {
            /// <summary>
            /// Право.
            /// </summary>
            Right = 1,
            /// <summary>
            /// Ограничение.
            /// </summary>
            Restriction = 2
        }

        /// <summary>
        /// Тип доли.
        /// </summary>
        protected enum ShareType
        {
            BuilderShare = 1,
            BuilderShareWithObject = 2,
            RoomOwnersShare = 3,
            Share = 4,
            ShareBalHectare = 5,
            ShareHectare = 6,
            ShareUnknown = 7
        }

        #region Properties

        /// <summary>
        /// Корневое имя элемента.
        /// </summary>
        protected abstract string RootElementName { get; }

        public DataSet Data { get; set; }

        #endregion Properties

        #region Methods

        public abstract bool LoadData(int linkInResp, XmlElement element, DataSet data);

        /// <summary>
        /// The root element name is compared by local name only and ignores case, so the namespace
        /// prefix and the namespace URI are not checked.
        /// </summary>
        protected bool IsSupported(XmlElement element)
        {
            return RootElementName.Equals(element.LocalName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// egrn_object has one row per extract. link_in_resp ties it to its attachment within the
        /// response, and extract_type holds an EgrnExtractType value.
        /// </summary>
        private static DataTable CreateObjectTable()
        {
            DataTable objectTable = new DataTable(EGRN_OBJECT);

            DataColumn column;

            // Идентификатор строки.
            column = objectTable.Columns.Add("row_id", typeof(Guid));
            column.AllowDBNull = false;
            // В документе "Ответ об ЕГРН" объект находится для ключа link_in_resp.
            // Этот ключ нужен, т.к. в документе содержится несколько выписок (в RESPONSE_OBJECT_ATTACH).
            // А, каждая отдельная выписка - это объект. По сути, все свойства выписки - свойства объекта.
            column = objectTable.Columns.Add("link_in_resp", typeof(int));
            column.AllowDBNull = false;
            // ID записи. Заполняется только при импорте данных из других источников.
            // Например, при заполнении по кэшу ЕГРН. Т.е. берем запись из БД, записываем ID в объект запроса, а при получении ответа ЕГРН фиксируем это значение на случай, если ответ уже был получен.
            objectTable.Columns.Add("link", typeof(Int32));
            // Вид запрашиваемой выписки. Нужно в экспорте данных.
            column = objectTable.Columns.Add("extract_type", typeof(int));
            column.AllowDBNull = false;


            // Кадастровый номер.
            objectTable.Columns.Add("cad_num", typeof(String));

            // Предыдущий кадастровый номер. Например, для квартир.
            objectTable.Columns.Add("cad_num_kv", typeof(String));

            // Конечный кадастровый номер.
            objectTable.Columns.Add("cad_num_end", typeof(String));


            return objectTable;
        }

        private static DataTable CreateObjectAppTable()
        {
            var objectAppTable = new DataTable(EGRN_OBJECT_APP);

            DataColumn column;

            // Идентификатор строки.
            column = objectAppTable.Columns.Add("row_id", typeof(Guid));
            column.AllowDBNull = false;
            // ID записи. Заполняется только при импорте данных из других источников.
            // Например, при заполнении по кэшу ЕГРН. Т.е. берем запись из БД, записываем ID в объект запроса, а при получении ответа ЕГРН фиксируем это значение на случай, если ответ уже был получен.
            objectAppTable.Columns.Add("link", typeof(Int32));
            // Key: EGRN.EGRN_OBJECT.row_id.
            column = objectAppTable.Columns.Add("row_id_up", typeof(Guid));
            column.AllowDBNull = false;
            // Необходимо экспортировать в форматом ЕГРН. Указывает из какой таблицы брать значения.
            objectAppTable.Columns.Add("link_up", typeof(Int32));
            // Необходимо экспортировать в форматом ЕГРН. Ключ на таблицу EGRN_OBJECT_PARAM.
            objectAppTable.Columns.Add("link_param", typeof(Int32));

            // Key: EGRN.EGRN_OBJECT_PARAM.code.
            column = objectAppTable.Columns.Add("param_code", typeof(string));
            column.AllowDBNull = false;


            // Значение типа varchar(4000).
            objectAppTable.Columns.Add("val_varchar", typeof(String));

            // Значение числового типа.
            DataColumn decimalColumn = objectAppTable.Columns.Add("val_decimal", typeof(Decimal));
            // The decimal column is given digit and scale properties of 38 and 10, and
            // SetDigitsProps is an extension from the utilities namespace.
            decimalColumn.SetDigitsProps(38, 10);

            // Значение, приведённое к типу DateTime.
            objectAppTable.Columns.Add("val_datetime", typeof(DateTime));

            // Значение типа int.
            objectAppTable.Columns.Add("val_int", typeof(int));

            // Значение, соответствующее значению справочника. Ключ в EGRN_DICT.
            objectAppTable.Columns.Add("val_link_dict", typeof(int));
            // Поля, которые заполняются при импорте данных из стороннего источника. Хранят в себе копию записи справочника.
            objectAppTable.Columns.Add("val_dict_code", typeof(string));
            objectAppTable.Columns.Add("val_dict_name", typeof(string));
            // Для определения типа справочника при экспорте ответа.
            objectAppTable.Columns.Add("val_dict_type_code", typeof(string));


            return objectAppTable;
        }

        private static DataTable CreateObjectParamTable()
        {
            var table = new DataTable(EGRN_OBJECT_PARAM);

            DataColumn column;

            // Идентификатор строки.
            column = table.Columns.Add("row_id", typeof(Guid));
            column.AllowDBNull = false;
            // Наименование справочника.
            column = table.Columns.Add("code", typeof(string));
            column.AllowDBNull = false;
            // Наименование поля.
            column = table.Columns.Add("name", typeof(string));
            column.AllowDBNull = false;
            // Тип значения.
            column = table.Columns.Add("val_type", typeof(int));
            column.AllowDBNull = false;


            FillObjectParams(table);


            return table;
        }

        /// <summary>
        /// Fresh GUIDs are generated on each call, so row_id values in this table differ between
        /// DataSet instances. Links between tables go by code, not row_id.
        /// </summary>
        private static void FillObjectParams(DataTable table)
        {
            List<ObjectParam> objectParams = GetObjectParams();

            foreach (var objectParam in objectParams)
            {
                DataRow row = table.NewRow();
                row["row_id"] = Guid.NewGuid();
                row["code"] = objectParam.Code;
                row["name"] = objectParam.Name;
                row["val_type"] = (int)objectParam.ValType;
                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// A new list is built on each call. The codes become keys in EGRN_OBJECT_PARAM and, for
        /// the VAL_LINK_DICT entries, in the dictionary-type table, so they must stay unique.
        /// Parameters without an explicit type default to VAL_VARCHAR.
        /// </summary>
        private static List<ObjectParam> GetObjectParams()
        {
            List<ObjectParam> objectParams = new List<ObjectParam>
            {
                // Общие поля для многих таблиц
                new ObjectParam("cad_num", "Кадастровый номер"),
                new ObjectParam("obj_type", "Вид объекта недвижимости", ObjectParamValType.VAL_LINK_DICT),

                // ЗУ
                new ObjectParam("obj_subtype", "Вид земельного участка", ObjectParamValType.VAL_LINK_DICT),
                new ObjectParam("area_value", "Площадь", ObjectParamValType.VAL_DECIMAL),
                new ObjectParam("area_unit", "Единица измерения площади", ObjectParamValType.VAL_INT),
                new ObjectParam("area_type", "Тип площади", ObjectParamValType.VAL_LINK_DICT),
                new ObjectParam("area_inaccuracy", "Погрешность площади", ObjectParamValType.VAL_DECIMAL),
                new ObjectParam("land_categ", "Категория земли", ObjectParamValType.VAL_LINK_DICT),
                new ObjectParam("land_use_by_doc", "Вид разрешенного использования по документу", ObjectParamValType.VAL_VARCHAR),
                new ObjectParam("land_use", "Вид разрешенного использования", ObjectParamValType.VAL_LINK_DICT),
                new ObjectParam("land_use_540", "Вид разрешенного использования по приказу №540 от 01.09.2014", ObjectParamValType.VAL_LINK_DICT),

                // Объекты капитального строительства
                new ObjectParam("floors", "Количество этажей (в том числе подземных)"),
                new ObjectParam("underground_floors", "Количество подземных этажей"),
                new ObjectParam("purpose", "Назначение объекта"),
                new ObjectParam("build_purpose_type", "Назначение здания", ObjectParamValType.VAL_LINK_DICT),
                new ObjectParam("room_purpose_type", "Назначение помещения", ObjectParamValType.VAL_LINK_DICT),
                new ObjectParam("name", "Наименование объекта"),

                // Локальные поля
                new ObjectParam("permitted_uses", "Виды разрешенного использования"), // от etp_list._list
                new ObjectParam("room_number", "Номер комнаты в квартире"),
                new ObjectParam("degree_readiness", "Степень готовности объекта незавершенного строительства в процентах"),
                new ObjectParam("reg_date", "Дата постановки на учет/регистрации", ObjectParamValType.VAL_DATETIME),
                new ObjectParam("cancel_date", "Дата снятия с учета/регистрации", ObjectParamValType.VAL_DATETIME),

                // Кадастровая стоимость
                new ObjectParam("cost_value", "Кадастровая стоимость (руб.)", ObjectParamValType.VAL_DECIMAL),
                new ObjectParam("cost_date_available_information", "Дата, по состоянию на которую предоставляются сведения ЕГРН о кадастровой стоимости (дата, указанная в запросе или дата такого запроса)", ObjectParamValType.VAL_DATETIME),
                new ObjectParam("cost_approvement_date", "Дата утверждения кадастровой стоимости (дата вступления в законную силу акта)", ObjectParamValType.VAL_DATETIME),
                new ObjectParam("cost_determination_date", "Дата определения кадастровой стоимости", ObjectParamValType.VAL_DATETIME),
                new ObjectParam("cost_registration_date", "Дата внесения сведений о кадастровой стоимости в ЕГРН", ObjectParamValType.VAL_DATETIME),
                new ObjectParam("cost_application_date", "Дата начала применения кадастровой стоимости", ObjectParamValType.VAL_DATETIME),

                // Адрес
                new ObjectParam("address_fias", "Адрес (по справочнику ФИАС)"),
                new ObjectParam("address_note", "Неформализованное описание адреса"),
                new ObjectParam("address_text", "Адрес в соответствии с ФИАС (Текст)"),
                new ObjectParam("address_type", "Тип адреса", ObjectParamValType.VAL_LINK_DICT),
                // Локация
                new ObjectParam("address_ref_point", "Наименование ориентира"),
                new ObjectParam("address_ref_point_location_desc", "Расположение относительно ориентира"),
                new ObjectParam("address_position_desc", "Описание местоположения"),

                // Правка #161213
                new ObjectParam("special_notes", "Особые отметки"),
                new ObjectParam("status", "Статус записи об объекте недвижимости")

            };

            return objectParams;
        }

        private static DataTable CreateObjectRightTable()
        {
            DataTable table = new DataTable(EGRN_OBJECT_RIGHT);

            DataColumn column;

            // Идентификатор строки.
            column = table.Columns.Add("row_id", typeof(Guid));
            column.AllowDBNull = false;
            // ID записи. Заполняется только при импорте данных из других источников.
            // Например, при заполнении по кэшу ЕГРН. Т.е. берем запись из БД, записываем ID в объект запроса, а при получении ответа ЕГРН фиксируем это значение на случай, если ответ уже был получен.
            table.Columns.Add("link", typeof(Int32));
            // Key: EGRN.EGRN_OBJECT.row_id.
            column = table.Columns.Add("row_id_up", typeof(Guid));
            column.AllowDBNull = false;
            // Необходимо экспортировать в форматом ЕГРН. Указывает из какой таблицы брать значения.
            table.Columns.Add("link_up", typeof(Int32));

            // Тип (Право/Обременение).
            table.Columns.Add("type", typeof(Int32));
            // Дата регистрации.
            table.Columns.Add("reg_date", typeof(DateTime));
            // Номер регистрации.
            table.Columns.Add("reg_num", typeof(String));
            // ID типа документа в справочнике.
            table.Columns.Add("link_right_type", typeof(Int32));
            // Код типа документа.
            table.Columns.Add("right_type_code", typeof(String));
            // Наименование типа документа.
            table.Columns.Add("right_type_name", typeof(String));
            // Тип доли
            table.Columns.Add("share_type", typeof(Int32));
            // Значение доли.
            table.Columns.Add("share_value", typeof(String));
            // Прочие сведения о доле.
            table.Columns.Add("share_desc", typeof(String));

            return table;
        }

        private static DataTable CreateObjectRightHolderTable()
        {
            DataTable table = new DataTable(EGRN_OBJECT_RIGHT_HOLDER);

            DataColumn column;

            // Идентификатор строки.
            column = table.Columns.Add("row_id", typeof(Guid));
            column.AllowDBNull = false;
            // ID записи. Заполняется только при импорте данных из других источников.
            // Например, при заполнении по кэшу ЕГРН. Т.е. берем запись из БД, записываем ID в объект запроса, а при получении ответа ЕГРН фиксируем это значение на случай, если ответ уже был получен.
            table.Columns.Add("link", typeof(Int32));
            // Key: EGRN.EGRN_OBJECT_RIGHT.row_id.
            column = table.Columns.Add("row_id_right", typeof(Guid));
            column.AllowDBNull = false;
            // Необходимо экспортировать в форматом ЕГРН. Указывает из какой таблицы брать значения.
            table.Columns.Add("link_right", typeof(Int32));

            // Тип собственника.
            table.Columns.Add("type", typeof(int));
            // Имя.
            table.Columns.Add("name", typeof(string));

            return table;
        }

        private static DataTable CreateObjectOldNumTable()
        {
            DataTable table = new DataTable(EGRN_OBJECT_OLD_NUM);

            DataColumn column;

            // Идентификатор строки.
            column = table.Columns.Add("row_id", typeof(Guid));
            column.AllowDBNull = false;
            // ID записи. Заполняется только при импорте данных из других источников.
            // Например, при заполнении по кэшу ЕГРН. Т.е. берем запись из БД, записываем ID в объект запроса, а при получении ответа ЕГРН фиксируем это значение на случай, если ответ уже был получен.
            table.Columns.Add("link", typeof(Int32));
            // Key: EGRN.EGRN_OBJECT.row_id.
            column = table.Columns.Add("row_id_up", typeof(Guid));
            column.AllowDBNull = false;
            // Необходимо экспортировать в форматом ЕГРН. Указывает из какой таблицы брать значения.
            table.Columns.Add("link_up", typeof(Int32));

            // ID типа документа в справочнике.
            table.Columns.Add("link_num_type", typeof(Int32));
            // Код справочника.
            table.Columns.Add("num_type_code", typeof(String));
            // Наименование справочника.
            table.Columns.Add("num_type_name", typeof(String));
            // Номер.
            table.Columns.Add("num", typeof(String));
            // Дата присвоения номера.
            table.Columns.Add("num_date", typeof(DateTime));
            // Кем присвоен номер.
            table.Columns.Add("assigner", typeof(String));

            return table;
        }

        private static DataTable CreateDictTypeTable()
        {
            DataTable table = new DataTable(EGRN_DICT_TYPE);

            DataColumn column;

            // Идентификатор строки таблицы.
            column = table.Columns.Add("row_id", typeof(Guid));
            column.AllowDBNull = false;
            // Link на существующую запись в БД. Хранится, чтобы не создавать дубликат записи. Позволит загружать данные с разными типами (первоначальный импорт ЕГРН, обновленный импорт ЕГРН, генерация бесконечного количества файлов).
            table.Columns.Add("link", typeof(Int32));
            // Код справочника.
            table.Columns.Add("code", typeof(string));
            // Наименование справочника.
            table.Columns.Add("name", typeof(string));

            FillDictTypeTable(table);

            return table;
        }

        private static void FillDictTypeTable(DataTable table)
        {
            // Codes are stored in upper case, for example "RIGHT_TYPE" and "OBJ_TYPE", while
            // DictRow.DictCode produces lower case. Anything matching the two must therefore
            // ignore case.
            Dictionary<string, string> dictTypes = new Dictionary<string, string>
            {
                { DictType.RIGHT_TYPE.ToString().ToUpper(), "Вид права" },
                { DictType.NUM_TYPE.ToString().ToUpper(), "Вид номера" }
            };

            // Все параметры делают ссылку на общий для них справочник.
            GetObjectParams().Where(param => param.ValType == ObjectParamValType.VAL_LINK_DICT).ForEach(param => dictTypes.Add(param.Code.ToUpper(), param.Name));

            // Rows are written in the order the dictionary enumerates them. Only the built-in
            // types are filled here, and the link column stays empty.
            foreach (var type in dictTypes)
            {
                DataRow row = table.NewRow();
                row["row_id"] = Guid.NewGuid();
                row["code"] = type.Key;
                row["name"] = type.Value;
                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// Starts empty. link_dict_type has no relation defined in CreateDataSet, so its values are
        /// not checked against the dictionary-type table.
        /// </summary>
        private static DataTable CreateDictTable()
        {
            DataTable table = new DataTable(EGRN_DICT);

            DataColumn column;

            // Идентификатор строки.
            column = table.Columns.Add("row_id", typeof(Guid));
            column.AllowDBNull = false;

            // ID записи. Заполняется только при импорте данных из других источников.
            // Например, при заполнении по кэшу ЕГРН. Т.е. берем запись из БД, записываем ID в объект запроса, а при получении ответа ЕГРН фиксируем это значение на случай, если ответ уже был получен.
            table.Columns.Add("link", typeof(Int32));
            // Key: EGRN.EGRN_DICT_TYPE.link.
            table.Columns.Add("link_dict_type", typeof(Int32));

            // Код типа справочника. Заполняется в программе.
            table.Columns.Add("dict_type_code", typeof(string));
            // Код записи справочника.
            table.Columns.Add("code", typeof(string));
            // Наименование записи справочника.
            table.Columns.Add("name", typeof(string));

            return table;
        }

        /// <summary>
        /// Adds the tables and relations to the given DataSet and returns that same instance; a
        /// null DataSet gives a new one. Tables already present by name are left unchanged, and
        /// none of their rows or columns are rebuilt. The tables have to be added before the
        /// relations, because AddRelation looks columns up by table name.
        /// </summary>
        public static DataSet CreateDataSet(DataSet data)
        {
            data ??= new DataSet();

            AddTable(data, EGRN_OBJECT, CreateObjectTable);
            AddTable(data, EGRN_OBJECT_APP, CreateObjectAppTable);
            AddTable(data, EGRN_OBJECT_PARAM, CreateObjectParamTable);
            AddTable(data, EGRN_OBJECT_RIGHT, CreateObjectRightTable);
            AddTable(data, EGRN_OBJECT_RIGHT_HOLDER, CreateObjectRightHolderTable);
            AddTable(data, EGRN_OBJECT_OLD_NUM, CreateObjectOldNumTable);
            AddTable(data, EGRN_DICT_TYPE, CreateDictTypeTable);
            AddTable(data, EGRN_DICT, CreateDictTable);

            // EGRN_OBJECT_APP.param_code must match an existing EGRN_OBJECT_PARAM.code, because
            // the relation adds a foreign-key constraint. A code missing from GetObjectParams
            // makes Rows.Add throw in FillObjectApp. The relation also adds a unique constraint on
            // EGRN_OBJECT_PARAM.code, so parameter codes must not repeat.
            AddRelation(data, EGRN_OBJECT_PARAM, "code", "param_code", EGRN_OBJECT_APP);

            // One parent column serves three child tables, and a separate relation is created for
            // each. Rows in the app, right and old-number tables must therefore reference an
            // existing egrn_object.row_id, so the object row has to be added before any of its
            // child rows.
            AddRelation(data, EGRN_OBJECT, "row_id", "row_id_up", EGRN_OBJECT_APP, EGRN_OBJECT_RIGHT, EGRN_OBJECT_OLD_NUM);

            // Right-holder rows reference egrn_object_right.row_id, which is why FillObjectRight
            // adds the right row before it calls FillObjectRightHolder.
            AddRelation(data, EGRN_OBJECT_RIGHT, "row_id", "row_id_right", EGRN_OBJECT_RIGHT_HOLDER);

            return data;
        }

        /// <summary>
        /// The factory is called only when the table is absent, so the preset rows in the parameter
        /// and dictionary-type tables are created once per DataSet.
        /// </summary>
        private static void AddTable(DataSet data, string tableName, Func<DataTable> getTable)
        {
            if (data.Tables.Contains(tableName)) return;

            var table = getTable();

            data.Tables.Add(table);
        }

        /// <summary>
        /// The relation name is built only from the child table and child column, for example
        /// "fk__egrn_object_right__row_id_up". A relation that already exists under that name is
        /// skipped, so calling CreateDataSet again on the same DataSet adds nothing twice. A second
        /// parent for the same child column would be silently skipped as well.
        /// </summary>
        private static void AddRelation(DataSet data, string parentTable, string parentСolumnName, string childСolumnName, params string[] childTables)
        {
            foreach (string childTable in childTables)
            {
                string relName = "fk__" + childTable + "__" + childСolumnName;

                if (data.Relations.Contains(relName)) continue;

                var relation = data.Relations.Add(
                    relName,
                    data.Tables[parentTable].Columns[parentСolumnName],
                    data.Tables[childTable].Columns[childСolumnName]);

                // With cascade rules, deleting or changing an object row, or rejecting its
                // changes, propagates to its parameters, rights and old numbers, and through the
                // rights on to their holders.
                relation.ChildKeyConstraint.UpdateRule = Rule.Cascade;
                relation.ChildKeyConstraint.DeleteRule = Rule.Cascade;
                relation.ChildKeyConstraint.AcceptRejectRule = AcceptRejectRule.Cascade;
            }
        }

        /// <summary>
        /// Заполнить объект - обременение.
        /// </summary>
        /// <param name="objectGuid">Guid объекта в который добавляется информация о правах.</param>
        /// <param name="objectRights">Информация о правах.</param>
        protected void FillObjectRight(Guid objectGuid, IEnumerable<ObjectRight> objectRights)
        {
            // Uses the Data property, so it must be set before this is called.
            FillObjectRight(Data, objectGuid, objectRights);
        }

        /// <summary>
        /// Заполнить объект - обременение.
        /// </summary>
        /// <param name="data">DataSet, в который добавляется информация об обременении.</param>
        /// <param name="objectGuid">Guid объекта в который добавляется информация о обремении.</param>
        /// <param name="objectRights">Информация об обремении.</param>
        protected static void FillObjectRight(DataSet data, Guid objectGuid, IEnumerable<ObjectRight> objectRights)
        {
            // A null rights sequence adds nothing. The method reads the EGRN_OBJECT_RIGHT table by
            // name, so CreateDataSet has to have run on data first.
            if (objectRights == null) return;

            DataTable objectRightTable = data.Tables[EGRN_OBJECT_RIGHT];

            foreach (var objectRight in objectRights)
            {
                FillObjectRight(data, objectRightTable, objectGuid, objectRight);
            }
        }

        /// <summary>
        /// Заполнить объект - обременение.
        /// </summary>
        /// <param name="data">DataSet, в который добавляется информация об обременении.</param>
        /// <param name="objectRightTable">Таблица, в которую записывается обременение.</param>
        /// <param name="objectGuid">Guid объекта в который добавляется информация о обремении.</param>
        /// <param name="objectRight">Информация об обремении.</param>
        private static void FillObjectRight(DataSet data, DataTable objectRightTable, Guid objectGuid, ObjectRight objectRight)
        {
            // A null entry in the rights list is skipped. Its holders are not written either,
            // since they are reached only through the right.
            if (objectRight == null) return;

            var objectRightRow = objectRightTable.NewRow();
            // The GUID is kept in a variable because the holder rows for this right reference it
            // through row_id_right.
            Guid objectRightRowGuid = Guid.NewGuid();
            objectRightRow["row_id"] = objectRightRowGuid;
            objectRightRow["row_id_up"] = objectGuid;
            // Type has no null state and is always written, so an uninitialised right gets 0,
            // which is not a member of ObjectRightType.
            objectRightRow.SetValue("type", (int)objectRight.Type);
            objectRightRow.SetValue("reg_num", objectRight.RegNum);
            objectRightRow.SetValue("reg_date", objectRight.RegDate);
            objectRightRow.SetValue("right_type_code", objectRight.RegTypeCode);
            objectRightRow.SetValue("right_type_name", objectRight.RegTypeName);
            // share_type is written only when the share type is set, so an absent share leaves the
            // column as DBNull instead of zero.
            if (objectRight.ShareType != null) objectRightRow.SetValue("share_type", objectRight.ShareType.Value);
            objectRightRow.SetValue("share_value", objectRight.ShareValue);
            objectRightRow.SetValue("share_desc", objectRight.ShareDesc);
            objectRightTable.Rows.Add(objectRightRow);

            FillObjectRightHolder(data, objectRightRowGuid, objectRight.RightHolders);
        }

        /// <summary>
        /// Заполнить правообладателей.
        /// </summary>
        /// <param name="data">DataSet, в который добавляется информация об обременении.</param>
        /// <param name="rightGuid">row_id обременения записи правообладателя.</param>
        /// <param name="rightHolders">Правообладатели.</param>
        private static void FillObjectRightHolder(DataSet data, Guid rightGuid, IEnumerable<ObjectRightHolder> rightHolders)
        {
            if (rightHolders == null) return;

            DataTable rightHolderTable = data.Tables[EGRN_OBJECT_RIGHT_HOLDER];

            foreach (var rightHolder in rightHolders)
            {
                FillObjectRightHolder(rightHolderTable, rightGuid, rightHolder);
            }
        }

        /// <summary>
        /// Заполнить правообладателей.
        /// </summary>
        /// <param name="rightHolderTable">Таблица, в которую записывается правообладатель.</param>
        /// <param name="rightGuid">row_id обременения записи правообладателя.</param>
        /// <param name="rightHolder">Правообладатели.</param>
        private static void FillObjectRightHolder(DataTable rightHolderTable, Guid rightGuid, ObjectRightHolder rightHolder)
        {
            // A null holder is skipped. A holder whose Type is not set is written with type 0.
            if (rightHolder == null) return;

            var rightHolderRow = rightHolderTable.NewRow();
            rightHolderRow["row_id"] = Guid.NewGuid();
            rightHolderRow["row_id_right"] = rightGuid;
            rightHolderRow.SetValue("type", (int)rightHolder.Type);
            rightHolderRow.SetValue("name", rightHolder.Name);
            rightHolderTable.Rows.Add(rightHolderRow);
        }

        /// <summary>
        /// Заполнить объект - параметры объекта.
        /// </summary>
        /// <param name="objectGuid">Guid объекта в который добавляется информация.</param>
        /// <param name="values">Значения параметров объекта.</param>
        protected void FillObjectApp(Guid objectGuid, Dictionary<string, object> values)
        {
            // Uses the Data property, so it must be set before this is called.
            FillObjectApp(Data, objectGuid, values);
        }

        /// <summary>
        /// Заполнить объект - параметры объекта.
        /// </summary>
        /// <param name="data">DataSet, в который добавляется информация об объекте.</param>
        /// <param name="objectGuid">Guid объекта в который добавляется информация.</param>
        /// <param name="values">Значения параметров объекта.</param>
        private static void FillObjectApp(DataSet data, Guid objectGuid, Dictionary<string, object> values)
        {
            // A null dictionary adds nothing. Each key must be a code that exists in
            // EGRN_OBJECT_PARAM, because of the param_code relation.
            if (values == null) return;

            var objectAppTable = data.Tables[EGRN_OBJECT_APP];

            foreach (var value in values)
            {
                FillObjectApp(objectAppTable, objectGuid, value.Key, value.Value);
            }
        }

        /// <summary>
        /// Заполнить объект - параметры объекта.
        /// </summary>
        /// <param name="objectAppTable">Таблица, в которую записываются параметры объекта.</param>
        /// <param name="objectGuid">Guid объекта в который добавляется информация.</param>
        /// <param name="paramCode">Код параметра.</param>
        /// <param name="value">Значение параметра.</param>
        private static void FillObjectApp(DataTable objectAppTable, Guid objectGuid, string paramCode, object value)
        {
            // Null values are skipped and no row is written, so a parameter that is absent from
            // the extract leaves no trace in the table.
            if (value == null) return;

            var objectAppRow = objectAppTable.NewRow();
            objectAppRow["row_id"] = Guid.NewGuid();
            objectAppRow["row_id_up"] = objectGuid;
            objectAppRow["param_code"] = paramCode;

            // value.GetType() on a boxed Nullable returns the underlying type, so the IsNullable
            // unwrapping here only matters if a Nullable Type could reach this point some other
            // way.
            Type valType = value.GetType();
            if (valType.IsNullable(out Type underlyingValType)) valType = underlyingValType;

            // The CLR type of the value picks the column, and the parameter's declared val_type is
            // not checked. For example, a decimal passed for an int parameter still lands in
            // val_decimal. Values of any other type, such as long or double, throw.
            if (valType == typeof(string)) objectAppRow.SetValue("val_varchar", value);
            else if (valType == typeof(DateTime)) objectAppRow.SetValue("val_datetime", value);
            else if (valType == typeof(Decimal)) objectAppRow.SetValue("val_decimal", value);
            else if (valType == typeof(int)) objectAppRow.SetValue("val_int", value);
            else if (value is DictRow dictRow)
            {
                // Если значение является записью из справочника.
                objectAppRow["val_dict_type_code"] = dictRow.DictCode;
                objectAppRow["val_dict_code"] = dictRow.Code;
                objectAppRow["val_dict_name"] = dictRow.Name;
            }
            else throw new Exception($"Неожиданный тип данных {valType} у параметра {paramCode}.");

            objectAppTable.Rows.Add(objectAppRow);
        }

        /// <summary>
        /// Справочное значение (Тип - код - наименование)
        /// </summary>
        protected class DictRow
        {
            /// <summary>
            /// Тип справочника.
            /// </summary>
            public DictType DictType { get; set; }

            /// <summary>
            /// Lower-case enum name, for example DictType.LAND_USE gives "land_use". FillDict uses
            /// it as the parameter code, so each DictType used there must match a code in
            /// GetObjectParams. The null-conditional covers a DictType value with no named member.
            /// </summary>
            public string DictCode => System.Enum.GetName(typeof(DictType), DictType)?.ToLower();

            /// <summary>
            /// Код записи справочника.
            /// </summary>
            public string Code { get; set; }

            /// <summary>
            /// Название записи справочника.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Создает новое справочное значение.
            /// </summary>
            /// <param name="dictType">Тип справочника.</param>
            /// <param name="code">Код записи справочника.</param>
            /// <param name="name">Название записи справочника.</param>
            public DictRow(DictType dictType, string code, string name)
            {
                DictType = dictType;
                Code = code;
                Name = name;
            }
        }

        /// <summary>
        /// Параметр объекта.
        /// </summary>
        private class ObjectParam
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public ObjectParamValType ValType { get; set; }

            /// <summary>
            /// Создает параметр объекта с типом по умолчанию VAL_VARCHAR.
            /// </summary>
            /// <param name="code">Код параметра в файле XML.</param>
            /// <param name="name">Наименование.</param>
            /// <param name="valType">Тип значения.</param>
            public ObjectParam(string code, string name, ObjectParamValType valType = ObjectParamValType.VAL_VARCHAR)
            {
                Code = code;
                Name = name;
                ValType = valType;
            }
        }

        /// <summary>
        /// Обременение.
        /// </summary>
        protected class ObjectRight
        {
            /// <summary>
            /// Тип объекта об обременении.
            /// </summary>
            public ObjectRightType Type { get; set; }

            /// <summary>
            /// Дата регистрации.
            /// </summary>
            public DateTime? RegDate { get; set; }

            /// <summary>
            /// Номер регистрации.
            /// </summary>
            public string RegNum { get; set; }

            /// <summary>
            /// Код типы регистрации.
            /// </summary>
            public string RegTypeCode { get; set; }

            /// <summary>
            /// Наименование типы регистрации.
            /// </summary>
            public string RegTypeName { get; set; }

            /// <summary>
            /// Тип доли, у кого в обременении указана сама доля.
            /// </summary>
            public ShareType? ShareType { get; set; }

            /// <summary>
            /// Размер доли, у кого в обременении указана сама доля.
            /// </summary>
            public string ShareValue { get; set; }

            /// <summary>
            /// Описание доли, у кого в обременении указана сама доля.
            /// </summary>
            public string ShareDesc { get; set; }

            /// <summary>
            /// Правообладатели.
            /// </summary>
            public List<ObjectRightHolder> RightHolders { get; set; } = new List<ObjectRightHolder>();
        }

        /// <summary>
        /// Правообладатели.
        /// </summary>
        protected class ObjectRightHolder
        {
            /// <summary>
            /// Вид объекта правообладателя.
            /// </summary>
            public ObjectRightHolderType Type { get; set; }

            /// <summary>
            /// Имя.
            /// </summary>
            public string Name { get; set; }

            public ObjectRightHolder() { }
        }

        #endregion Methods

        #region ImportFields

        /// <summary>
        /// Заполнить объект - параметры объекта из dict.
        /// </summary>
        /// <param name="objectValues">Параметры объекта, в которые добавляется значения.</param>
        /// <param name="dictType">Тип записи справочника.</param>
        /// <param name="dict">Справочник.</param>
        protected static void FillDict(Dictionary<string, object> objectValues, DictType dictType, DATA.TDictV02.Dict dict)
        {
            if (dict == null) return;

            DictRow dictRow = new DictRow(dictType, dict.Code, dict.Value);
            objectValues.Add(dictRow.DictCode, dictRow);
        }

        #endregion ImportFields

        #region XmlLoader

        /// <summary>
        /// Loads one attachment of a response under linkInResp. The result is true when a loader
        /// recognised the attachment; an attachment no loader accepts gives false without error.
        /// An attachment that is not well-formed XML, or whose loading throws, is written to the
        /// session log and gives false, so the caller goes on with the next attachment.
        /// </summary>
        public static bool LoadData(SessionLogger logger, int linkInResp, Smev3XmlFormat.AttachmentData attachmentData, DataSet data, out DataSet outData)
        {
            outData = data;

            try
            {
                XmlElement element = GetXmlElement(attachmentData.DataString);

                return LoadData(linkInResp, element, data, out outData);
            }
            catch (Exception ex)
            {
                logger.Error($"Ошибка загрузки сведений ЕГРН из вложения \"{attachmentData.FileName}\".", ex);
                return false;
            }
        }

        /// <summary>
        /// Returns the root element of the parsed document. LoadXml throws XmlException on
        /// malformed input and does not return null for it.
        /// </summary>
        public static XmlElement GetXmlElement(string xmlString)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xmlString);
            return doc.DocumentElement;
        }

        /// <summary>
        /// Tries each concrete loader in turn and stops at the first whose LoadData returns true,
        /// so the order of this array decides which loader wins if two accept the same root
        /// element. A fresh instance is created per type, and per call, through Activator, so every
        /// listed type needs a public parameterless constructor and must implement IEgrnInfoLoader,
        /// or the cast throws. When none accepts the element, outData is the DataSet passed in and
        /// the result is false.
        /// </summary>
        private static bool LoadData(int linkInResp, XmlElement element, DataSet data, out DataSet outData)
        {
            Type[] loaderTypes = new Type[]
            {
                typeof(ExtractAboutPropertyBuildLoader),
                typeof(ExtractAboutPropertyCarParkingSpaceLoader),
                typeof(ExtractAboutPropertyConstructionLoader),
                typeof(ExtractAboutPropertyLandLoader),
                typeof(ExtractAboutPropertyPropertyComplexLoader),
                typeof(ExtractAboutPropertyRoomLoader),
                typeof(ExtractAboutPropertyUnderConstructionLoader),
                typeof(ExtractAboutPropertyUnifiedRealEstateComplexLoader),

                typeof(ExtractBaseParamsBuildLoader),
                typeof(ExtractBaseParamsCarParkingSpaceLoader),
                typeof(ExtractBaseParamsConstructionLoader),
                typeof(ExtractBaseParamsLandLoader),
                typeof(ExtractBaseParamsPropertyComplexRecordLoader),
                typeof(ExtractBaseParamsRoomLoader),
                typeof(ExtractBaseParamsUnderConstructionLoader),
                typeof(ExtractBaseParamsUnifiedRealEstateComplexLoader),

                typeof(ExtractCadastralValuePropertyLoader)
            };

            foreach (var loaderType in loaderTypes)
            {
                var loader = (IEgrnInfoLoader)Activator.CreateInstance(loaderType);

                if (loader.LoadData(linkInResp, element, data))
                {
                    // The loader's Data property is returned rather than the data argument, so
                    // each loader is expected to set Data to the DataSet it filled.
                    outData = loader.Data;
                    return true;
                }
            }

            outData = data;
            return false;
        }

        #endregion XmlLoader
    }
}
