/*
 * Recognises an EPGU electronic-queue event response in version 3.1.0. Processing only records the
 * message's info type and reports success. Private helpers can also turn a deserialized response
 * into a two-table DataSet, with one overall error row and one row per field error, and pass it to
 * a stored procedure as temporary tables keyed by the incoming request link.
 */
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.XML.Data.XML.Smev3.EPGU.Lk.Equeue;
using Allabex.SMU.XML.Data.XML.Smev3.EPGU.Lk.Equeue.LkEqueue_v3_1_0;
using Allabex.SMU.XML.Serialization;
using System.Xml;
using System.Data;
using Allabex.Core.Data;
using Allabex.SMU.WS.Helpers.Smev3;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Lk.Equeue {
	public class LkEqueue_v3_1_0_XmlFormat : PguXmlFormat {
		private const string ERROR_TABLE = "error";
		private const string FIELD_ERROR_TABLE = "field_error";

		public LkEqueue_v3_1_0_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) : base(documentProcessing, parentFormat, element) {
		}
		/// <summary>
		/// Both the local name and the namespace must match, so an equeueEventResponse element
		/// under any other namespace version returns false.
		/// </summary>
		public static bool IsLkEqueue_v3_1_0(XmlElement element) {
			return element.LocalName == "equeueEventResponse" && element.NamespaceURI == "http://epgu.gosuslugi.ru/lk/equeue/3.1.0";
		}

		/// <summary>
		/// Reads nothing from the element; marking the info type is the whole result.
		/// </summary>
		public override XmlProcessingResult Processing() {
			Smev3InfoTypeSave(Smev3InfoType.LkEqueue_v3_1_0);
			return XmlProcessingResult.Successful;
		}

        /// <summary>
        /// The schema is built first and then filled, so the tables and columns exist even when the
        /// response carries no error.
        /// </summary>
        private static void LkEqueueDataSave(ConnectionSettings connectionSettings, int linkInReq, EqueueEventResponse response) {
            var data = CreateDataSet();
            FillDataSet(data, response);
            LkEqueueDataSave(connectionSettings, data, linkInReq);
        }

        /// <summary>
        /// The link parameter and the temporary tables are registered on the same client before the
        /// procedure runs, so the procedure can see both within one connection.
        /// </summary>
        private static void LkEqueueDataSave(ConnectionSettings connectionSettings, DataSet data, int linkInReq) {
            using (var dbClient = new KsDbClient(connectionSettings)) {
                dbClient.AddParameter("LinkInReq", linkInReq);
                dbClient.CreateTempTable(data);
                dbClient.ExecuteNonQuerySp("dbo.???");
            }
        }

        /// <summary>
        /// With no Error the DataSet keeps its empty tables. An error row is added even when
        /// ErrorDetail is null, in which case its code and message stay unset. Each field error
        /// then adds its own row.
        /// </summary>
        private static void FillDataSet(DataSet data, EqueueEventResponse response) {
            if (response?.Error == null) return;
            var rowErrorTable = XmlFormatManager.XmlFormat.Smev3Content.XmlFormat.NewRow(data, ERROR_TABLE);
            if (response.Error.ErrorDetail != null) {
                rowErrorTable["code"] = response.Error.ErrorDetail.ErrorCode;
                rowErrorTable["message"] = response.Error.ErrorDetail.ErrorMessage;
            }
            if (response.Error.FieldErrors == null) return;
            foreach (var item in response.Error.FieldErrors) {
                var rowFieldErrorTable = XmlFormatManager.XmlFormat.Smev3Content.XmlFormat.NewRow(data, FIELD_ERROR_TABLE);
                rowFieldErrorTable["field_name"] = item.FieldName;
                rowFieldErrorTable["code"] = item.ErrorDetail.ErrorCode;
                rowFieldErrorTable["message"] = item.ErrorDetail.ErrorMessage;
            }
        }

        /// <summary>
        /// Column names here must match the keys FillDataSet writes. Error codes are stored as long
        /// in both tables.
        /// </summary>
        private static DataSet CreateDataSet() {
            var dataSet = new DataSet();
            var errorTable = dataSet.Tables.Add(ERROR_TABLE);
            errorTable.Columns.Add("code", typeof(long));
            errorTable.Columns.Add("message", typeof(string));
            var fieldErrorTable = dataSet.Tables.Add(FIELD_ERROR_TABLE);
            fieldErrorTable.Columns.Add("field_name", typeof(string));
            fieldErrorTable.Columns.Add("code", typeof(long));
            fieldErrorTable.Columns.Add("message", typeof(string));
            return dataSet;
        }
    }
}
