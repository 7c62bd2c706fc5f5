/*
 * Handles a passport-dossier response: the element is deserialized into PassportDossierResponse,
 * copied into a two-table DataSet and passed to the stored procedure
 * dbo.MvdPassportDossierResponseSave. The head table gets one row for the person, and the
 * passports table gets one row per dossier entry. All rows carry the link number read from the
 * processing context. CreateDataSet must run before FillData, because the fill methods look tables
 * up by the name constants and the head code reads Rows[0].
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.XML.Data.XML.Smev3.MVD.GUVM.commons.MvdGuvmBasicTypes_v1_1_0;
using Allabex.SMU.XML.Data.XML.Smev3.MVD.GUVM.MvdGuvmPassportDossier_v1_0_0;
using Allabex.SMU.XML.Extensions;
using Allabex.SMU.XML.Serialization;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

#endregion

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.MVD
{
    /// <summary>
    ///     Ответ МВД.ГУВМ.ПОЛУЧИТЬ_КОПИИ_ПАСПОРТОВ
    /// </summary>
    public class MvdGuvmPassportDossier_XmlFormat : Smev3XmlFormat
    {
        #region Константы

        /// <summary>
        /// Name of the DataTable that holds the single person row; CreateHeadTable and FillData
        /// both find the table by this string, so they must stay in step.
        /// </summary>
        private const string HEAD_TABLE = "passport_dossier_head";

        /// <summary>
        /// Name of the DataTable for dossier rows, used the same way by CreatePassportsTable and
        /// FillPassports.
        /// </summary>
        private const string PASSPORTS_TABLE = "passport_dossier_passports";

        #endregion

        public MvdGuvmPassportDossier_XmlFormat(
            XmlDocumentProcessing documentProcessing,
            IParentXmlFormat parentFormat,
            XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsMvdGuvmPassportDossier(XmlElement element)
        {
            return element.LocalName == "passportDossierResponse" &&
                   element.NamespaceURI == "urn://mvd/guvm/passport-dossier/1.0.0";
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.MVD_GUVM_PASSPORT_DOSSIER_RESPONSE);

            var response = Serializer.DeserializeFromXmlElement<PassportDossierResponse>(Element);

            // The context link is parsed as an int, so a non-numeric link throws before anything
            // is saved; the parsed value goes into the rows and into the procedure parameter.
            SaveData(DocumentProcessing.ProcessingContext.СonnectionSettings, int.Parse(DocumentProcessing.ProcessingContext.Link), response);

            return XmlProcessingResult.Successful;
        }

        /// <summary>
        ///     Создание и заполнение данных
        /// </summary>
        private static void SaveData(ConnectionSettings connectionSettings, int linkInResp, PassportDossierResponse response)
        {
            // Build, fill, then save: the fill methods index tables by name, which only works on
            // the DataSet this call creates.
            var data = CreateDataSet();
            FillData(linkInResp, data, response);
            SaveData(connectionSettings, linkInResp, data);
        }

        /// <summary>
        ///     Сохранение данных в БД
        /// </summary>
        private static void SaveData(ConnectionSettings connectionSettings, int linkInResp, DataSet data)
        {
            using (var db = new KsDbClient(connectionSettings))
            {
                // The DataSet goes to CreateTempTable before the parameter is added and the
                // procedure runs, all on the one client that the using block disposes afterwards.
                db.CreateTempTable(data);
                db.AddParameter("LinkInResp", linkInResp);
                db.ExecuteNonQuerySp("dbo.MvdPassportDossierResponseSave");
            }
        }

        /// <summary>
        ///     Заполнение данных
        /// </summary>
        private static void FillData(int linkInResp, DataSet data, PassportDossierResponse response)
        {
            // Rows[0] on the next line requires this call to append a row to the freshly created,
            // empty head table.
            NewRow(data.Tables[HEAD_TABLE]);
            var row = data.Tables[HEAD_TABLE].Rows[0];
            row["link_in_resp"] = linkInResp;
            row["im"] = response.Person?.FirstName;
            row["fm"] = response.Person?.LastName;
            row["ot"] = response.Person?.MiddleName;
            // Casting to object lets ?? put DBNull.Value in the column when Person is absent or
            // the date is null.
            row["birthdate"] = (object) response.Person?.BirthDate ?? DBNull.Value;
            row["sex"] = GetSex(response.Person?.Gender);

            FillPassports(linkInResp, data, response.PassportDossiers);
        }

        /// <summary>
        ///     Заполнение данных о паспортах
        /// </summary>
        private static void FillPassports(int linkInReq, DataSet data, List<PassportDossier> dossiers)
        {
            // A response without a dossier list leaves the passports table empty; the head row is
            // still filled and saved.
            if (dossiers == null)
                return;

            var table = data.Tables[PASSPORTS_TABLE];
            foreach (var dossier_r in dossiers)
            {
                var row = table.NewRow();
                FillPassport(linkInReq, row, dossier_r);
                table.Rows.Add(row);
            }
        }

        /// <summary>
        ///     Заполнение данных о паспорте
        /// </summary>
        private static void FillPassport(int linkInReq, DataRow row, PassportDossier dossier)
        {
            row["link_up"] = linkInReq;
            row["im"] = dossier.Person?.FirstName;
            row["fm"] = dossier.Person?.LastName;
            row["ot"] = dossier.Person?.MiddleName;
            row["sex"] = GetSex(dossier.Person?.Gender);
            row["series"] = dossier.Passport?.Series;
            row["number"] = dossier.Passport?.Number;
            row["issuer_code"] = dossier.Passport?.IssuerCode;
            row["issuer_name"] = dossier.Passport?.IssuerName;
            row["issue_date"] = (object) dossier.Passport?.IssueDate ?? DBNull.Value;

            // ValidDocInfo gives valid_type 1 and InvalidDocInfo gives 2; a null or any other Item
            // matches no case, so valid_type and the invalidity columns keep their default empty
            // value.
            switch (dossier.Passport?.Item)
            {
                case Allabex.SMU.XML.Data.XML.Smev3.MVD.GUVM.commons.MvdGuvmPassportValidityCommons_v1_0_0.ValidDocInfo _:
                    row["valid_type"] = 1;
                    break;
                case Allabex.SMU.XML.Data.XML.Smev3.MVD.GUVM.commons.MvdGuvmPassportValidityCommons_v1_0_0.InvalidDocInfo invalidDocInfo:
                    row["valid_type"] = 2;
                    row["invalidity_date"] = invalidDocInfo.InvalidityDate;
                    // The reason goes through GetXmlEnumValueByEnumValue and then To<int>, the
                    // same conversion the validity format uses for its reason code.
                    row["invalidity_reason_code"] = invalidDocInfo.InvalidityReason.GetXmlEnumValueByEnumValue().To<int>();
                    break;
            }

            row["comment"] = dossier.Comment;
        }

        private static object GetSex(Gender? gender)
        {
            // Example: a null Gender gives DBNull.Value, and any other value is stored as the
            // enum's int; the object cast lets both branches share one type.
            return gender == null ? (object) DBNull.Value : (int) gender;;
        }

        #region Функции для построения схемы таблицы

        /// <summary>
        ///     Создание таблицы с профилем данных верхнего уровня
        /// </summary>
        private static DataTable CreateHeadTable()
        {
            // Column names here must match the keys FillData writes; writing to a name not defined
            // here throws when the row is filled.
            var table = new DataTable(HEAD_TABLE)
            {
                Columns =
                {
                    {"link_in_resp", typeof (int)},
                    {"fm", typeof (string)},
                    {"im", typeof (string)},
                    {"ot", typeof (string)},
                    {"birthdate", typeof (DateTime)},
                    {"sex", typeof (int)}
                }
            };
            return table;
        }

        /// <summary>
        ///     Создание таблицы с паспроатми
        /// </summary>
        private static DataTable CreatePassportsTable()
        {
            // The columns must cover every key FillPassport writes, including invalidity_date and
            // invalidity_reason_code, which are set only for invalid passports.
            var table = new DataTable(PASSPORTS_TABLE)
            {
                Columns =
                {
                    // Служебные колонки
                    {"link", typeof (int)},
                    {"link_up", typeof (int)},
                    {"row_guid", typeof (Guid)},

                    // Колонки с данными
                    {"fm", typeof (string)},
                    {"im", typeof (string)},
                    {"ot", typeof (string)},
                    {"sex", typeof (int)},
                    {"series", typeof (string)},
                    {"number", typeof (string)},
                    {"issuer_code", typeof (string)},
                    {"issuer_name", typeof (string)},
                    {"issue_date", typeof (DateTime)},
                    {"valid_type", typeof (int)},
                    {"invalidity_reason_code", typeof (string)},
                    {"invalidity_date", typeof (DateTime)},
                    {"comment", typeof(string)}
                }
            };
            return table;
        }

        /// <summary>
        /// Создает структуру набора данных
        /// </summary>
        private static DataSet CreateDataSet()
        {
            // Both tables are added under their constant names, which is how FillData and
            // FillPassports find them.
            var data = new DataSet
            {
                Tables =
                {
                    CreateHeadTable(),
                    CreatePassportsTable()
                }
            };
            return data;
        }

        #endregion

    }
}
