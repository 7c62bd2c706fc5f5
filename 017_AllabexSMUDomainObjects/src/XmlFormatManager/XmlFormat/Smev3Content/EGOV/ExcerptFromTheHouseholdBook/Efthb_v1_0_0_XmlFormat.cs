using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
using Allabex.SMU.XML.Data.XML.Smev_v3.EGOV.ExcerptFromTheHouseholdBook.ExcerptFromTheHouseholdBook_v1_0_0;
using Allabex.SMU.XML.Serialization;
using System;
using System.Data;
using Allabex.SMU.XML.Data.XML.Smev_v3.SmevSupplementaryCommons_v1_0_1;
using Allabex.SMU.Utils.Utils;
using Allabex.Core.Data;
using System.Data.SqlClient;
using Allabex.Core.Data.Client;
using System.Data.Common;
using System.Xml;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EGOV.ExcerptFromTheHouseholdBook
{
    /// <summary> Формат:EGOV \ Выписка из домовой книги \ 1.0.0 </summary>
    public class Efthb_v1_0_0_XmlFormat : Smev3XmlFormat
    {
        /// <summary> Конструктор </summary>
        /// <param name="documentProcessing"> Обработчик XML документа </param>
        /// <param name="parentFormat"> Родительский формат </param>
        /// <param name="element"> XML элемент </param>
        public Efthb_v1_0_0_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) : base(documentProcessing, parentFormat, element) { }

        /// <summary> Обработка формата </summary>
        /// <returns> Возвращает результат обработки </returns>
        public override XmlProcessingResult Processing()
        {
            // Сохранение типа обработчика Smev3
            Smev3InfoTypeSave(Smev3InfoType.ExcerptFromTheHouseholdBook_v1_0_0); 

            // The element is deserialized into the generated InputDataType, so the request has to
            // follow that schema's names and namespace.
            var inputData = Serializer.DeserializeFromXmlElement<InputDataType>(Element);
            // Link must hold a decimal integer string. A null value or non-numeric text throws
            // here, before any data is built or saved.
            var link = int.Parse(DocumentProcessing.ProcessingContext.Link);

            // The whole DataSet is built in memory before a connection is opened, so a failure
            // while filling it never touches the database.
            var efthbDataSet = GetEfthbDataSet(link, inputData);
            SaveData(DocumentProcessing.ProcessingContext.СonnectionSettings, efthbDataSet, link);

            return XmlProcessingResult.Successful;
        }

        /// <summary> Определить корректность формата что это Efthb v1_0_0  </summary>
        /// <param name="element"></param>
        public static bool IsEfthb_v1_0_0(XmlElement element)
        {
            // Both the local name and the namespace URI must match exactly; the prefix is ignored.
            return element.LocalName == "InputData" &&
                element.NamespaceURI == "urn://EGov/ExcerptFromTheHouseholdBook/1.0.0";
        }

        #region CreateData

        /// <summary> Сохранение данных</summary>
        /// <param name="connectionSettings">Настройки соединения с БД</param>
        /// <param name="data">Данные</param>
        /// <param name="linkInReq">Id запроса в БД</param>
        private static void SaveData(ConnectionSettings connectionSettings, DataSet data, int linkInReq)
        {
            var arguments = new CommandArguments(connectionSettings);
            // Both steps run on one open connection, which is disposed afterwards. The stored
            // procedure is called only after the temporary tables have been filled on that same
            // connection.
            using (var connection = DataProvider.GetOpenConnection(arguments))
            {
                // Заполняемя временные таблицы
                CreateTempTable(arguments, connection, data);

                // Сохраняем информацию во ВИСах
                EfthbRequestSaveNew(arguments, connection, linkInReq);
            }
        }

        /// <summary> EfthbRequestSaveNew</summary>
        /// <param name="arguments">Аргументы выполнения команд в SQL</param>
        /// <param name="connection">Соединениие с БД</param>
        /// <param name="linkInReq">Id запроса в БД</param>
        private static void EfthbRequestSaveNew(CommandArguments arguments, DbConnection connection, int linkInReq)
        {
            // The parameter is named "LinkInReq" and carries the same request id that is written
            // to the efthb table.
            var linkInReqParameter = DataProvider.CreateParameter(arguments, "LinkInReq", linkInReq);
            DataProvider.ExecuteNonQuery(arguments, connection, CommandType.StoredProcedure, "dbo.EfthbRequestSaveNew", linkInReqParameter);
        }

        #endregion

        #region DataSet

        /// <summary> Получить DataSet c данными Efthb </summary>
        /// <param name="link">Id запроса в базе данных</param>
        /// <param name="inputData">Входные данные Efthb_v1_0_0</param>
        /// <returns> DataSet c данными Efthb </returns>
        private static DataSet GetEfthbDataSet(int link, InputDataType inputData)
        {
            // The table and column layout is created first, because every fill call writes by
            // table and column name.
            var ds = CreateDataSet();
            // Rows are added before filling, because every SetCellValue call writes to row index
            // 0.
            NewRow(ds);
            FillEfthbDataSet(link, ds, inputData);

            return ds;
        }

        /// <summary> Заполнить данными Efthb </summary>
        /// <param name="link"> Id запроса в базе данных </param>
        /// <param name="dataSet"> DataSet c данными Efthb </param>
        /// <param name="inputData"> Входные данные Efthb_v1_0_0 </param>
        private static void FillEfthbDataSet(int link, DataSet dataSet, InputDataType inputData)
        {
            // Every cell is written to row 0, so each table holds exactly one record per request.
            dataSet.SetCellValue("efthb", 0, "link", link);
            dataSet.SetCellValue("efthb", 0, "id", inputData.Id);
            dataSet.SetCellValue("efthb", 0, "region", inputData.Region);

            // InputDataSet, LandAddress and PersonDetails are dereferenced directly, so a null
            // value for any of them throws a NullReferenceException here.
            FillAddressType(dataSet, "efthb_land_adr", inputData.InputDataSet.LandAddress);
            FillPersonDetailsType(dataSet, inputData.InputDataSet.PersonDetails);
        }

        /// <summary> Заполнить данными PersonDetailsType </summary>
        /// <param name="dataSet"> DataSet c данными PersonDetailsType </param>
        /// <param name="personDetailsType"> PersonDetailsType </param>
        private static void FillPersonDetailsType(DataSet dataSet, PersonDetailsType personDetailsType)
        {
            dataSet.SetCellValue("efthb_person", 0, "fm", personDetailsType.FamilyName);
            dataSet.SetCellValue("efthb_person", 0, "im", personDetailsType.FirstName);
            dataSet.SetCellValue("efthb_person", 0, "ot", personDetailsType.Patronymic);
            dataSet.SetCellValue("efthb_person", 0, "birth_date", personDetailsType.BirthDate);

            // The identity document and the residence address go into their own tables, separate
            // from the person's name fields.
            FillPersonDoc(dataSet, "person_doc", personDetailsType.IdentityDocument);
            FillAddressType(dataSet, "efthb_person_residence_adr", personDetailsType.ResidenceAddress);
        }

        /// <summary> Заполнить данными PersonDoc </summary>
        /// <param name="dataSet"> DataSet c данными PersonDoc </param>
        /// <param name="tableName"> Имя таблицы </param>
        /// <param name="identityDocumentType"> PersonDoc </param>
        private static void FillPersonDoc(DataSet dataSet, string tableName, AnyIdentityDocumentType identityDocumentType)
        {
            // Item is cast to IIdentityDocumentType. A document type that does not implement that
            // interface throws an InvalidCastException.
            var docData = (IIdentityDocumentType)identityDocumentType.Item;

            // The document type is stored as the enum member name, for example the text of the
            // ItemElementType value, not as its number.
            var documentType = identityDocumentType.ItemElementType.ToString();
            dataSet.SetCellValue(tableName, 0, "doc_type", documentType);
            dataSet.SetCellValue(tableName, 0, "doc_ser", docData.Series);
            dataSet.SetCellValue(tableName, 0, "doc_num", docData.Number);
            dataSet.SetCellValue(tableName, 0, "doc_issue_date", docData.IssueDate);
            dataSet.SetCellValue(tableName, 0, "doc_issuer", docData.Issuer);
            // The issuer code column is always written as empty for this format.
            dataSet.SetCellValue(tableName, 0, "doc_issuer_code", null);
        }

        /// <summary> Заполнить данными Address </summary>
        /// <param name="dataSet"> DataSet c данными Address </param>
        /// <param name="tableName"> Имя таблицы </param>
        /// <param name="addressType"> Address </param>
        private static void FillAddressType(DataSet dataSet, string tableName, AddressType addressType)
        {
            // The same column names are used for the land address and the residence address, so
            // one method fills either table.
            dataSet.SetCellValue(tableName, 0, "country_code", addressType.CountryCode);
            dataSet.SetCellValue(tableName, 0, "subject_code", addressType.SubjectCode);
            dataSet.SetCellValue(tableName, 0, "subject_name", addressType.SubjectName);
            dataSet.SetCellValue(tableName, 0, "subject_type", addressType.SubjectType);
            dataSet.SetCellValue(tableName, 0, "region", addressType.Region);
            dataSet.SetCellValue(tableName, 0, "city", addressType.City);
            dataSet.SetCellValue(tableName, 0, "populated_locality_name", addressType.PopulatedLocalityName);
            dataSet.SetCellValue(tableName, 0, "populated_locality_type", addressType.PopulatedLocalityType);
            dataSet.SetCellValue(tableName, 0, "street_name", addressType.StreetName);
            dataSet.SetCellValue(tableName, 0, "street_type", addressType.StreetType);
            dataSet.SetCellValue(tableName, 0, "house_number", addressType.HouseNumber);
            dataSet.SetCellValue(tableName, 0, "building_number", addressType.BuildingNumber);
            dataSet.SetCellValue(tableName, 0, "flat_number", addressType.FlatNumber);
            dataSet.SetCellValue(tableName, 0, "address_text", addressType.AddressText);
        }

        #endregion

        #region Создание таблиц

        /// <summary> Создать DataSet с данными Efthb_v1_0_0 </summary>
        /// <returns> DataSet c данными Efthb_v1_0_0 </returns>
        private static DataSet CreateDataSet()
        {
            // The table and column names here must match exactly the names used by the fill
            // methods and the temporary tables. A mismatch breaks the fill step or the save step.
            var dataSet = new DataSet();

            var table = new DataTable("efthb");
            table.Columns.Add("link", typeof(int));
            table.Columns.Add("id", typeof(string));
            table.Columns.Add("region", typeof(string));

            dataSet.Tables.Add(table);
            dataSet.Tables.Add(CreateAdrDataTable("efthb_land_adr"));

            table = new DataTable("efthb_person");
            table.Columns.Add("link", typeof(int));
            table.Columns.Add("fm", typeof(string));
            table.Columns.Add("im", typeof(string));
            table.Columns.Add("ot", typeof(string));
            // The birth date is kept in a string column, not as a date type.
            table.Columns.Add("birth_date", typeof(string));
            dataSet.Tables.Add(table);
            dataSet.Tables.Add(CreateAdrDataTable("efthb_person_residence_adr"));

            table = new DataTable("person_doc");
            table.Columns.Add("link", typeof(int));
            // row_guid is typed as Guid so that it matches the column layout shared by the address
            // tables.
            table.Columns.Add("row_guid", typeof(Guid));
            table.Columns.Add("doc_type", typeof(string));
            table.Columns.Add("doc_ser", typeof(string));
            table.Columns.Add("doc_num", typeof(string));
            table.Columns.Add("doc_issue_date", typeof(string));
            table.Columns.Add("doc_issuer", typeof(string));
            table.Columns.Add("doc_issuer_code", typeof(string));
            dataSet.Tables.Add(table);

            return dataSet;
        }
        /// <summary>
        /// This shared layout is used for both efthb_land_adr and efthb_person_residence_adr.
        /// Changing a column here changes both tables.
        /// </summary>
        private static DataTable CreateAdrDataTable(string tableName)
        {
            return new DataTable(tableName)
            {
                Columns =
                {
                    {"link", typeof (int)},
                    {"row_guid", typeof (Guid)},
                    {"country_code", typeof (string)},
                    {"subject_code", typeof (string)},
                    {"subject_name", typeof (string)},
                    {"subject_type", typeof (string)},
                    {"region", typeof (string)},
                    {"city", typeof (string)},
                    {"populated_locality_name", typeof (string)},
                    {"populated_locality_type", typeof (string)},
                    {"street_name", typeof (string)},
                    {"street_type", typeof (string)},
                    {"house_number", typeof (string)},
                    {"building_number", typeof (string)},
                    {"flat_number", typeof (string)},
                    {"address_text", typeof (string)}
                }
            };
        }


        #endregion
    }
}
