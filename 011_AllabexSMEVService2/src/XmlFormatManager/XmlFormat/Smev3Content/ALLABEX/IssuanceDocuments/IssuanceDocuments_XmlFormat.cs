using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.EPGU;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.XML.Serialization;
using Allabex.SMEV.XML.XML;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.IssuanceDocuments
{
    /// <summary>
    /// Формат сообщения "Выдача документов".
    /// </summary>
    /// <typeparam name="TRequest">Тип объекта запроса.</typeparam>
    /// <typeparam name="TResponse">Тип объекта ответа.</typeparam>
    public abstract class IssuanceDocuments_XmlFormat<TRequest, TResponse> : PguXmlFormat where TResponse : IXml
    {
        /// <summary>
        /// XSD-схема, которой соответствует тип объекта запроса.
        /// </summary>
        protected abstract string XSD { get; }

        /// <inheritdoc/>
        protected IssuanceDocuments_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
        {
        }

        /// <inheritdoc/>
        public override async Task<XmlProcessingResult> ProcessingAsync(CancellationToken ct)
        {
            // The info type is recorded before anything else, so a message is typed even when it
            // is a response or a test request that returns early.
            var infoType = GetInfoType(Element);
            await Smev3SetInfoTypeAsync(infoType, ct).ConfigureAwait(false);

            // Responses are only typed here and never deserialized as TRequest, which would fail
            // on a response root element.
            var isResponse = IsResponse(Element);
            if (isResponse)
            {
                return XmlProcessingResult.Successful;
            }

            // Deserialization happens only for requests, since the test check and the real
            // processing both need the typed request.
            var request = Serializer.DeserializeFromXmlElement<TRequest>(Element);

            // A test request is answered from an embedded canned response and never reaches the
            // abstract ProcessingAsync overload.
            var isTestRequest = IsTestRequest(request, out string responseResourceUri);
            if (isTestRequest)
            {
                await SendTestResponseAsync(responseResourceUri, request, ct).ConfigureAwait(false);
                return XmlProcessingResult.Successful;
            }

            // int.Parse throws if the context Link is empty or not numeric, so every non-test
            // request requires a numeric link.
            return
                await ProcessingAsync(DocumentProcessing.ProcessingContext.СonnectionSettings,
                                      int.Parse(DocumentProcessing.ProcessingContext.Link),
                                      request, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Возвращает тип сообщения.
        /// </summary>
        /// <param name="element">Элемент XmlElement.</param>
        protected abstract Smev3InfoType GetInfoType(XmlElement element);

        /// <summary>
        /// Возвращает значение - является ли сообщение ответом.
        /// </summary>
        /// <param name="element">Элемент XmlElement.</param>
        protected abstract bool IsResponse(XmlElement element);

        /// <summary>
        /// Обработка сообщения.
        /// </summary>
        /// <param name="connectionSettings">Параметры подключения.</param>
        /// <param name="linkInReq">Ссылка входящего запроса.</param>
        /// <param name="request">Объект запроса.</param>
        /// <param name="ct">Токен отмены.</param>
        protected abstract Task<XmlProcessingResult> ProcessingAsync(ConnectionSettings connectionSettings, int linkInReq,
                                                                     TRequest request, CancellationToken ct);

        /// <summary>
        /// Возвращает значение - является ли сообщение тестовым.
        /// </summary>
        /// <param name="request">Объект запроса.</param>
        /// <param name="responseResourceUri">URI ответа.</param>
        protected abstract bool IsTestRequest(TRequest request, out string responseResourceUri);

        /// <summary>
        /// Заполняет свойства объекта.
        /// </summary>
        /// <param name="response">Объект ответа.</param>
        /// <param name="request">Объект запроса.</param>
        protected abstract void FillTestResponse(TResponse response, TRequest request);

        /// <summary>
        /// Sends the canned answer through the same path as a real response, so it is validated
        /// against XSD and saved the same way.
        /// </summary>
        private async Task SendTestResponseAsync(string responseResourceUri, TRequest request, CancellationToken ct)
        {
            var response = GetTestResponse(responseResourceUri, request);
            await SendResponseAsync(response, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// The embedded resource gives the fixed body, and FillTestResponse copies request-specific
        /// values into it before sending.
        /// </summary>
        private TResponse GetTestResponse(string responseResourceUri, TRequest request)
        {
            var response = DeserializeFromEmbeddedResource<TResponse>(responseResourceUri);
            FillTestResponse(response, request);
            return response;
        }

        /// <summary>
        /// Отправка ответа на сервере "ПГУ-УРМ".
        /// </summary>
        /// <param name="response">Объект ответа.</param>
        /// <param name="ct">Токен отмены.</param>
        protected async Task SendResponseAsync(TResponse response, CancellationToken ct)
        {
            // This overload takes the connection and link from the current processing context, and
            // it fails the same way on a non-numeric Link.
            await SendResponseAsync(DocumentProcessing.ProcessingContext.СonnectionSettings,
                                    int.Parse(DocumentProcessing.ProcessingContext.Link),
                                    response, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Отправка ответа на сервере "ПГУ-УРМ".
        /// </summary>
        /// <param name="connectionSettings">Параметры подключения.</param>
        /// <param name="linkInRequest">Ссылка входящего запроса.</param>
        /// <param name="response">Объект ответа.</param>
        /// <param name="ct">Токен отмены.</param>
        protected async Task SendResponseAsync(ConnectionSettings connectionSettings, int linkInRequest,
                                               TResponse response, CancellationToken ct)
        {
            // Only the subclass XSD is passed for validation, and the saved file is always named
            // IssuanceDocuments.xml whatever the concrete format.
            await OutputResponseSaveAndSendAsync(connectionSettings, linkInRequest, response, new string[] { XSD },
                                                 "IssuanceDocuments.xml",
                                                 ct).ConfigureAwait(false);
        }
    }
}
