using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using System.Text;
using System.Xml;
using Allabex.Core.Data;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainControllers.Smev;
using Allabex.SMU.DomainControllers.Smev3;
using Allabex.SMU.DomainObjects;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.DomainObjects.WS;
using Allabex.SMU.Utils;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.XML.Serialization;
using Allabex.SMU.XML.XML;
using SevenZip;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content
{
    /// <summary>
    /// Протоколы обработки XML СМЭВ 3
    /// </summary>
    public abstract class Smev3XmlFormat : XmlFormat
    {
        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="documentProcessing">Обработка документа</param>
        /// <param name="parentFormat">Родительский формат</param>
        /// <param name="element">XML элемент для обработки</param>
        protected Smev3XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) 
            : base(documentProcessing, parentFormat, element)
        {
        }

        #endregion

        #region InfoType

        /// <summary>
        /// Сохранить тип XML
        /// </summary>
        /// <param name="infoType">Тип XML</param>
        protected void Smev3InfoTypeSave(Smev3InfoType infoType)
        {
            var transport = new Smev3Transport(DocumentProcessing.ProcessingContext.СonnectionSettings);
            // Link must hold a decimal integer. int.Parse throws on null, empty or non-numeric
            // text, and the exception stops processing before anything is saved.
            var infoTypeSave = new Smev3SaveInfoType(int.Parse(DocumentProcessing.ProcessingContext.Link), infoType);
            transport.InfoTypeSave(infoTypeSave);
        }

        #endregion

        #region OutResponse

        /// <summary>
        /// Сохранить ответ и отправить в СМЭВ 
        /// </summary>
        /// <param name="connectionSettings">Параметры подключения к базе данных</param>
        /// <param name="linkInRequest">Ссылка</param>
        /// <param name="xml">XML  документ</param>
        /// <param name="xsds">Путь XSD файлу</param>
        /// <param name="fileName">Имя файла</param>
        protected void OutputResponseSaveAndSend(ConnectionSettings connectionSettings, int linkInRequest, IXml xml, string[] xsds, string fileName)
        {
            // Public entry point that fixes the encoding to UTF-8 for both validation and the
            // logged file.
            OutputResponseSaveAndSend(connectionSettings, linkInRequest, xml, EncodingExtension.UTF8, xsds, fileName);
        }

        /// <summary>
        /// Сохранить ответ и отправить в СМЭВ
        /// </summary>
        /// <param name="connectionSettings">Параметры подключения к базе данных</param>
        /// <param name="linkInRequest">Ссылка</param>
        /// <param name="xml">XML  документ</param>
        /// <param name="xsds">Путь XSD файлу</param>
        /// <param name="fileName">Имя файла</param>
        /// <param name="encoding">Кодировка</param>
        private void OutputResponseSaveAndSend(ConnectionSettings connectionSettings, int linkInRequest, IXml xml, Encoding encoding, string[] xsds, string fileName)
        {
            var transport = new Smev3Transport(connectionSettings);
            // Validation runs before any write. A response with errors is never saved as an
            // outgoing reply; only an Error state is recorded against the link.
            var xmlVerify = VerifyXml(xml, encoding, xsds);
            if (xmlVerify.HasErrors)
            {
                LogXmlErrors(xmlVerify, encoding, fileName);
                var state = GetErrorState(linkInRequest, xmlVerify);
                transport.StateSave(state);
            }
            else
            {
                // Saves the text as validated by XmlVerify, not the original IXml, so the stored
                // reply matches what was checked.
                transport.OutputResponseSave(-1, linkInRequest, xmlVerify.XmlString, true);
            }
        }

        /// <summary>
        /// Получить состояние обработки XML при ошибке
        /// </summary>
        /// <param name="linkInRequest">Ссылка</param>
        /// <param name="xmlVerify">Результат проверки XML</param>
        private static Smev3SaveState GetErrorState(int linkInRequest, XmlVerify xmlVerify)
        {
            return new Smev3SaveState(linkInRequest, Smev3State.Error, "Ошибка при отправке ответа.", GetErrorStateErrorText(xmlVerify));
        }

        /// <summary>
        /// Получить текст ошибки состояния обработки XML при ошибке
        /// </summary>
        /// <param name="xmlVerify">Результат проверки XML</param>
        private static string GetErrorStateErrorText(XmlVerify xmlVerify)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Обнаружены ошибки при проверке XML ответа:");
            xmlVerify.Errors.ForEach(error => sb.AppendLine(error));
            sb.AppendLine();
            // The full response XML is added after the error list so that the saved state contains
            // everything needed to reproduce the failure.
            sb.Append(xmlVerify.XmlString);
            return sb.ToString();
        }

        /// <summary>
        /// Записать в лог ошибку при проверке XML
        /// </summary>
        /// <param name="xmlVerify">Результат проверки XML</param>
        /// <param name="encoding">Кодировка</param>
        /// <param name="fileName">Имя файла</param>
        private void LogXmlErrors(XmlVerify xmlVerify, Encoding encoding, string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
                fileName = $@"{Guid.NewGuid()}.xml";

            Logger.File("XML файл", fileName, xmlVerify.XmlString, encoding);
            Logger.Error(GetLogXmlErrorText(xmlVerify, fileName));
            // Turns on saving for the session log, so that a run with validation errors keeps its
            // log.
            Logger.SaveEnable = true;
        }

        /// <summary>
        /// Получить текст ошибки лог XML при ошибке
        /// </summary>
        /// <param name="xmlVerify">Результат проверки XML</param>
        /// <param name="fileName">Имя файла</param>
        private static string GetLogXmlErrorText(XmlVerify xmlVerify, string fileName)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Обнаружены ошибки при проверке XML ответа. Файл " + fileName + ":");
            xmlVerify.Errors.ForEach(error => sb.AppendLine(error));
            return sb.ToString();
        }

        /// <summary>
        /// Проверить XML документ
        /// </summary>
        /// <param name="xml">XML документ</param>
        /// <param name="encoding">Кодировка</param>
        /// <param name="xsds">Путь XSD файлу</param>
        private static XmlVerify VerifyXml(IXml xml, Encoding encoding, params string[] xsds)
        {
            var xmlVerify = new XmlVerify(xsds);
            xmlVerify.Verify(xml, encoding);
            return xmlVerify;
        }

        #endregion

        #region XmlResource

        /// <summary>
        /// Десериализация Ресурсов
        /// </summary>
        /// <param name="embeddedResource">Путь до ресурса</param>
        protected static T DeserializeFromEmbeddedResource<T>(string embeddedResource)
        {
            return DeserializeFromEmbeddedResource<T>(embeddedResource, Encoding.UTF8);
        }

        /// <summary>
        /// Десериализация Ресурсов
        /// </summary>
        /// <param name="embeddedResource">Путь до ресурса</param>
        /// <param name="encoding">Кодировка ресурса</param>
        protected static T DeserializeFromEmbeddedResource<T>(string embeddedResource, Encoding encoding)
        {
            // The string must be an absolute URI; new Uri throws on a relative path.
            return DeserializeFromEmbeddedResource<T>(new Uri(embeddedResource), encoding);
        }

        /// <summary>
        /// Десериализация Ресурсов
        /// </summary>
        /// <param name="embeddedResourceUri">Uri до ресурса</param>
        /// <param name="encoding">Кодировка ресурса</param>
        protected static T DeserializeFromEmbeddedResource<T>(Uri embeddedResourceUri, Encoding encoding)
        {
            var assembly = Assembly.Load(embeddedResourceUri.Host);
            // The leading slash that Uri puts in the path is removed, because resource names have
            // none.
            var content = embeddedResourceUri.AbsolutePath.TrimStart('\\', '/');
            var resourceXml = ResourceUtils.LoadString(assembly, content, encoding);
            return Serializer.DeserializeFromXmlString<T>(resourceXml);
        }

        /// <summary>
        /// 	Получить XML документы из запроса
        /// </summary>
        /// <param name="connectionSettings">Параметры подключения к базе данных</param>
        /// <param name="link">Ссылка</param>
        protected static Dictionary<string, string> GetAttachmentXmlDocuments(ConnectionSettings connectionSettings, int link)
        {
            var result = new Dictionary<string, string>();

            var transport = new Smev3Transport(connectionSettings);
            var attachments = transport.GetAttachments(link);

            // With no attachments an empty dictionary is returned, and the 7-Zip library is not
            // initialised.
            if (attachments.Count == 0)
                return result;

            // Подключение SevenZipSharp
            SevenZipLib.Initialize();
            // Only the first attachment is opened as an archive; any other attachments are
            // ignored.
            using (var zipStream = new MemoryStream(attachments[0].Data))
            using (var zipExtractor = new SevenZipExtractor(zipStream))
            foreach (var fileName in zipExtractor.ArchiveFileNames.Where(fileName => Path.GetExtension(fileName) == @".xml"))
            using (var xmlStream = new MemoryStream())
            {
                zipExtractor.ExtractFile(fileName, xmlStream);
                // The position is rewound after extraction, because the reader would otherwise
                // start at the end of the stream and read nothing.
                xmlStream.Position = 0;
                using (var reader = new StreamReader(xmlStream))
                {
                    var xml = reader.ReadToEnd();
                    // Archive entry names are the dictionary keys; a duplicate name in the archive
                    // makes Add throw.
                    result.Add(fileName, xml);
                }
            }

            return result;
        }

        #endregion

        #region OutRespData

        /// <summary>
        /// Отправить ответ
        /// </summary>
        /// <param name="connectionSettings">Параметры подключения к базе данных</param>
        /// <param name="objCode">Объет СМЭВ</param>
        /// <param name="link">Ссылка на запись UUID</param>
        protected static void SendResponse(ConnectionSettings connectionSettings, string objCode, int link)
        {
            var links = new List<int> { link };
            SendResponse(connectionSettings, objCode, links);
        }

        /// <summary>
        /// Отправить ответ
        /// </summary>
        /// <param name="connectionSettings">Параметры подключения к базе данных</param>
        /// <param name="objCode">Объет СМЭВ</param>
        /// <param name="links">Список ссылок на записи UUID</param>
        protected static void SendResponse(ConnectionSettings connectionSettings, string objCode, List<int> links)
        {
            // A null list is ignored, but an empty list is still passed on to the adapter.
            if (links == null)
                return;

            // The adapter takes links as strings, so each int is converted with its default
            // ToString.
            var strLinks = links.Select(link => link.ToString()).ToList();
            var outRespDatas = Smev3AdapterManager.SendResponse(null, null, objCode, strLinks, null);
            OutRespDataProcessing(connectionSettings, outRespDatas);
        }

        /// <summary>
        /// Обработать результат отправки ответа
        /// </summary>
        /// <param name="connectionSettings">Параметры подключения к базе данных</param>
        /// <param name="outRespDatas">Результат отправки ответа</param>
        protected static void OutRespDataProcessing(ConnectionSettings connectionSettings, List<Smev3OutRespData> outRespDatas)
        {
            if (outRespDatas == null || outRespDatas.Count == 0)
                return;

            var transport = new Smev3Transport(connectionSettings);

            foreach (var outRes in outRespDatas)
            {
                // Only results with errors write a state; successful results leave the database as
                // it is.
                if (!outRes.HasErrors)
                    continue;
                var state = GetErrorState(outRes.LinkInt, outRes.Protocol);
                if (state != null)
                    transport.StateSave(state);
            }
        }

        /// <summary>
        /// Получить состояние обработки XML при ошибке
        /// </summary>
        /// <param name="linkOutResponse">Ссылка</param>
        /// <param name="protocol">Предметные ошибки</param>
        private static Smev3SaveState GetErrorState(int linkOutResponse, Protocol protocol)
        {
            var errorText = GetErrorStateErrorText(protocol);
            return new Smev3SaveState(linkOutResponse, Smev3State.Error, "Ошибка при отправке ответа.", errorText);
        }

        /// <summary>
        /// Получить текст ошибки состояния обработки XML при ошибке
        /// </summary>
        /// <param name="protocol">Предметные ошибки</param>
        private static string GetErrorStateErrorText(Protocol protocol)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Обнаружены ошибки при отправке ответа:");
            GetProtocolErrors(protocol).ForEach(error => sb.AppendLine(error));
            return sb.ToString();
        }

        /// <summary>
        /// Получить список ошибок из Protocol
        /// </summary>
        /// <param name="protocol">Предметные ошибки</param>
        private static List<string> GetProtocolErrors(Protocol protocol)
        {
            // A copy is made so that appending inner errors does not change protocol.Errors.
            var errors = new List<string>(protocol.Errors);
            // Depth-first: the errors of each inner protocol follow their parent's, in the order
            // the protocols are nested.
            foreach (var innerError in protocol.InnerProtocols)
            {
                var innerErrors = GetProtocolErrors(innerError);
                errors.AddRange(innerErrors);
            }
            return errors;
        }

        #endregion
    }
}
