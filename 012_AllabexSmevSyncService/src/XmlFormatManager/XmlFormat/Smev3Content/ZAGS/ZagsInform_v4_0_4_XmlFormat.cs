using System.Collections.Generic;
using System.Xml;
using Allabex.Core.Data;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.Utils;
using informResponse = Allabex.SMU.XML.Data.XML.Smev3.ZAGS.ZagsInform.v_4_0_4.ZagsInform_v4_0_4.informResponse;
using Allabex.SMU.XML.Serialization;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ZAGS
{
    /// <summary>
    /// Обработка XML: Запрос и получение сведений из записи государственной регистрации актов гражданского состояния
    /// (Файл: ZagsInform.v_4_0_4.ZagsInform_v4_0_4.informResponse)
    /// </summary>
    public class ZagsInform_v4_0_4_XmlFormat : Smev3XmlFormat
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="documentProcessing">Обработка документа</param>
        /// <param name="parentFormat">Родительский формат</param>
        /// <param name="element">XML элемент для обработки</param>
        public ZagsInform_v4_0_4_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) 
            : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// Проверить элемент на то что он является соответствующим XML
        /// </summary>
        /// <param name="element">XML элемент</param>
        public static bool IsZagsInform_v4_0_4(XmlElement element)
        {
            // Matches only this element name in version 4.0.4 of the namespace.
            return element.LocalName == "informResponse" 
                && element.NamespaceURI == "urn://x-artefacts-zags-inform/root/112-11/4.0.4";
        }

        /// <summary>
        /// Обработка: Запрос и получение сведений из записи государственной регистрации актов гражданского состояния
        /// </summary>
        public override XmlProcessingResult Processing()
        {
            // The info type is saved in its own call, before and apart from the stored procedure
            // call that saves the reply.
            Smev3InfoTypeSave(Smev3InfoType.zags_4_0_4);

            var informResponse = Serializer.DeserializeFromXmlElement<informResponse>(Element);
            // Link is parsed as an int here, and a non-numeric value throws before the database is
            // touched.
            ZagsInformResponseSave(DocumentProcessing.ProcessingContext.СonnectionSettings, int.Parse(DocumentProcessing.ProcessingContext.Link), informResponse);
            
            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Сохранение ответа на запрос и получение сведений из записи государственной регистрации актов гражданского состояния
        /// (ZagsInform.ZagsInformResponseSave)
        /// </summary>
        /// <param name="connectionSettings">Параметры подключения к базе данных</param>
        /// <param name="linkInResp">Ссылка на запись UUID_NP</param>
        /// <param name="informResponse">Данные</param>
        private static void ZagsInformResponseSave(ConnectionSettings connectionSettings, int linkInResp, informResponse informResponse)
        {
            using (var client = new KsDbClient(connectionSettings))
            {
                // Unlike the ZagsInf replies, this one goes to the procedure as scalar parameters,
                // not as temporary tables.
                var parameters = GetParameters(linkInResp, informResponse);
                client.AddParameters(parameters);
                client.ExecuteNonQuerySp("dbo.ZagsInformResponseSave");
            }

        }

        /// <summary>
        /// Заполнить параметры
        /// </summary>
        /// <param name="linkInResp">Ссылка на запись UUID_NP</param>
        /// <param name="informResponse">Данные</param>
        private static Dictionary<string, object> GetParameters(int linkInResp, informResponse informResponse)
        {
            // The procedure receives the enums as their integer values, so renumbering an enum
            // changes the values stored in the database.
            return new Dictionary<string, object>
            {
                { "LinkInResp", linkInResp },
                
                { "ReqID", informResponse.ИдЗапрос },

                { "ReqType", (int)informResponse.ТипЗапрос },

                { "AgsType", (int)informResponse.ТипАГСЗапрос },

                { "AgsNum", informResponse.НомерЗаписЗапрос },

                { "DataDate", informResponse.ДатаСвед },

                { "ResultCode", (int)informResponse.РезОбраб },

                { "RecordStatusCode", (int)informResponse.КодСтатус }
            };
        }
    }
}
