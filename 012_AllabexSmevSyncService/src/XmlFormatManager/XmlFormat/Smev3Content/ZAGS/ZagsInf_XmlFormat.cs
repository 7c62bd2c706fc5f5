/*
 * Saves a civil registry answer for the subclasses whose deserialized responses share one response
 * interface. A subclass's Processing calls ZagsInfResponseSave; it takes the connection settings
 * and the string link from the processing context and builds a two-table DataSet with one main row
 * and one row per answer item. It then creates temp tables from that DataSet and runs the stored
 * procedure on the same client.
 */
using System;
using System.Data;
using System.Xml;
using Allabex.Core.Data;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsInf;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ZAGS
{
    /// <summary>
    /// Обработка XML: Определяющий запрос ZagsInf для таких XML как ZagsBrakRastInf_v4_0_0_XmlFormat и ZagsBrakZakInf_v4_0_0_XmlFormat
    /// </summary>
    public abstract class ZagsInf_XmlFormat : Smev3XmlFormat
    {
        /// <summary>
        /// CreateDataSet and FillDataSet both look up the tables by these names, so both must use
        /// the same constants.
        /// </summary>
        const string TABLE_MAIN = "zags_inf_response";
        const string TABLE_DATA = "zags_inf_response_data";

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="documentProcessing">Обработка документа</param>
        /// <param name="parentFormat">Родительский формат</param>
        /// <param name="element">XML элемент для обработки</param>
        protected ZagsInf_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) 
            : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// Сохранение ответа на запрос сведений ЗАГС
        /// </summary>
        protected void ZagsInfResponseSave(IZagsInfResponse response)
        {
            // The context keeps the link as a string; int.Parse throws on a non-numeric link
            // before anything reaches the database.
            ZagsInfResponseSave(DocumentProcessing.ProcessingContext.СonnectionSettings, int.Parse(DocumentProcessing.ProcessingContext.Link), response);
        }

        /// <summary>
        /// Сохранение ответа на запрос сведений ЗАГС
        /// </summary>
        /// <param name="connectionSettings">Параметры подключения к базе данных</param>
        /// <param name="linkInResp">Ссылка на запись UUID_NP</param>
        /// <param name="response">Данные</param>
        private static void ZagsInfResponseSave(ConnectionSettings connectionSettings, int linkInResp, IZagsInfResponse response)
        {
            using (var client = new KsDbClient(connectionSettings))
            {
                // The DataSet is filled in memory first, so a failing property read leaves the
                // database untouched.
                var ds = FillDataSet(linkInResp, response);
                // The temp tables have to exist before the procedure runs, and they are created
                // through this same client.
                client.CreateTempTable(ds);
                client.ExecuteNonQuerySp("dbo.ZagsInfResponseSave");
            }
        }

        /// <summary>
        /// Заполнить DataSet
        /// </summary>
        /// <param name="linkInResp">Ссылка на запись UUID_NP</param>
        /// <param name="response">Данные</param>
        private static DataSet FillDataSet(int linkInResp, IZagsInfResponse response)
        {
            var ds = CreateDataSet();
            var rowMain = NewRow(ds.Tables[TABLE_MAIN]);
            rowMain["link_in_resp"] = linkInResp;
            rowMain["req_id"] = response.ИдЗапрос;
            rowMain["data_date"] = response.ДатаСвед;
            rowMain["doc_count"] = response.КолДок;
            // A null nullable number is written as DBNull.Value, because an int DataColumn does
            // not accept a plain null.
            rowMain["ags_type"] = response.ТипАГСЗапросЧисл == null ? (object)DBNull.Value : response.ТипАГСЗапросЧисл;

            // A null item list leaves the detail table empty while the main row is still saved.
            if(response.СведОтветАГССписок != null)
            foreach (var data in response.СведОтветАГССписок)
            {
                var rowData = NewRow(ds.Tables[TABLE_DATA]);
                // Each detail row repeats the main row's link, which is the only value that ties
                // the two tables together.
                rowData["link_in_resp"] = linkInResp;
                rowData["doc_id"] = data.ИдДок;
                rowData["result_code"] = data.РезОбрабЧисл;
            }
            return ds;
        }

        /// <summary>
        /// Создать DataSet
        /// </summary>
        private static DataSet CreateDataSet()
        {
            // For example, a response with two items gives one row in the main table and two rows
            // in the data table.
            var ds = new DataSet();

            var table = new DataTable(TABLE_MAIN);
            table.Columns.Add("link_in_resp", typeof(int));
            table.Columns.Add("req_id", typeof(string));
            table.Columns.Add("data_date", typeof(DateTime));
            table.Columns.Add("doc_count", typeof(int));
            table.Columns.Add("ags_type", typeof(int));
            ds.Tables.Add(table);

            table = new DataTable(TABLE_DATA);
            table.Columns.Add("link_in_resp", typeof(int));
            table.Columns.Add("doc_id", typeof(string));
            table.Columns.Add("result_code", typeof(int));
            ds.Tables.Add(table);

            return ds;
        }
    }
}
