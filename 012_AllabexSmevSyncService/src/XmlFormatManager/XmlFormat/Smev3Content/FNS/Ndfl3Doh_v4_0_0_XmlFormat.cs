/*
 * Processes an NDFL3DOHResponse element. Processing passes the NDFL3DOH_4_0_0 info type to the
 * inherited Smev3InfoTypeSave, deserializes the element into an NDFL3DOHResponse, and hands it,
 * together with the integer form of the processing context's Link, to Ndfl3DohResponseSave. That
 * method builds stored-procedure parameters with GetParameters and runs dbo.Ndfl3DohResponseSave
 * through a KsDbClient that is disposed when the call ends.
 */
using System.Collections.Generic;
using System.Xml;
using Allabex.Core.Data;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.XML.Data.XML.Smev3.FNS.NDFL3DOH.v4_0_0.Ndfl3Doh_v4_0_0;
using Allabex.SMU.XML.Serialization;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.FNS
{
    /// <summary>
    /// Реализует загрузку и обработку данных.
    /// </summary>
    public class Ndfl3Doh_v4_0_0_XmlFormat : Smev3XmlFormat
    {
        public Ndfl3Doh_v4_0_0_XmlFormat(
            XmlDocumentProcessing documentProcessing,
            IParentXmlFormat parentFormat,
            XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        public static bool IsNdfl3Doh_v4_0_0(XmlElement element)
        {
            return (element.LocalName == "NDFL3DOHResponse") && (element.NamespaceURI == "urn://x-artefacts-fns-ndfl3doh/root/210-18/4.0.0");
        }

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(SMU.DomainObjects.Smev3.Smev3InfoType.NDFL3DOH_4_0_0);

            // This step runs after the info type call, so if deserialization fails here, or Link
            // fails to parse below, the exception comes after Smev3InfoTypeSave has already run.
            NDFL3DOHResponse response = Serializer.DeserializeFromXmlElement<NDFL3DOHResponse>(Element);

            // int.Parse throws if Link is not an integer string; the parsed value becomes the
            // incoming response link.
            Ndfl3DohResponseSave(
                DocumentProcessing.ProcessingContext.СonnectionSettings,
                int.Parse(DocumentProcessing.ProcessingContext.Link),
                response);

            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Сохраняет полученные данные.
        /// </summary>
        /// <param name="connectionSettings">Параметры соединения с БД.</param>
        /// <param name="linkInResp">Ссылка на таблицу входящих ответов, в которой сохранены данные.</param>
        /// <param name="dataResponse">Данные ответа.</param>
        private static void Ndfl3DohResponseSave(
            ConnectionSettings connectionSettings,
            int linkInResp,
            NDFL3DOHResponse dataResponse)
        {
            using (var db = new KsDbClient(connectionSettings))
            {
                // The parameters go to the same client that runs the procedure, so they must be
                // added before ExecuteNonQuerySp.
                var parameters = GetParameters(linkInResp, dataResponse);

                db.AddParameters(parameters);

                db.ExecuteNonQuerySp("dbo.Ndfl3DohResponseSave");
            }
        }

        /// <summary>
        /// Вычисляет параметры для вызова хранимой процедуры.
        /// </summary>
        /// <param name="linkInResp">Найедентификатор ответа на запрос.</param>
        /// <param name="dataResponse">Данные ответа.</param>
        /// <returns>Параметры для вызова хранимой процедуры.</returns>
        private static Dictionary<string, object> GetParameters(
            int linkInResp,
            NDFL3DOHResponse dataResponse)
        {
            // The keys are the procedure's parameter names; ReqID takes the response's ИдЗапрос
            // value unchanged.
            return new Dictionary<string, object>
            {
                {"LinkInResp", linkInResp},
                {"ReqID", dataResponse.ИдЗапрос},
            };
        }
    }
}
