using Allabex.Core.Exceptions;
using Allabex.WebNext.GZ.RtsWebService;
using Allabex.WebNext.GZ.Service.RtsZmo.Types;
using Microsoft.Extensions.Options;
using System;
using System.IO;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Allabex.WebNext.GZ.Service.RtsZmo
{
    /// <summary>
    /// Сервис для работы с методами РТС ЭТП для "Сервис обмена данными с системой подачи ЗМО" (РПГЗ)
    /// </summary>
    public class RtsZmoService : BaseWebServiceClient
    {
        /// <summary>
        /// Ид программного компонента
        /// </summary>
        private readonly string m_clientId;

        /// <summary>
        /// Sent with every token request together with the client id.
        /// </summary>
        private const string SCHEMA_VERSION = "1.50";

        /// <summary>
        /// Конструктор
        /// </summary>
        public RtsZmoService(IOptions<RtsZmoServiceSettings> options)
            : base(options.Value.Url)
        {
            // The base constructor runs first, so a missing Url is reported before a missing
            // ClientId. If the settings section is absent, both are null and resolving this
            // service throws.
            if (string.IsNullOrEmpty(options.Value.ClientId))
            {
                throw new InvalidOperationException("ClientId must be set");
            }
            m_clientId = options.Value.ClientId;
        }

        private RtsWebServiceClient CreateRtsWebServiceClient()
        {
            var endPointAddress = new EndpointAddress(WebServiceUrl);
            // 30 minutes, overriding the 20-minute default.
            var binding = CreateDefaultHttpBinding(30);
            return new RtsWebServiceClient(binding, endPointAddress);
        }

        private async Task<WebServiceResponse> ServiceRequestAsync(Func<RtsWebServiceClient, Task<WebServiceResponse>> action)
        {
            // A new client is made for each request and disposed asynchronously, even when the
            // action throws.
            await using var client = CreateRtsWebServiceClient();
            var response = await action(client)
                .ConfigureAwait(false);

            WebServiceResponseValid(response);

            return response;
        }

        private void WebServiceResponseValid(WebServiceResponse response)
        {
            if (response == null)
            {
                throw new SoftException("Не удалось выполнить запрос, сервис не вернул значение");
            }

            // Status 0 is the only success value. Any other status ends in a SoftException.
            if (response.Status == 0)
            {
                return;
            }

            var sb = new StringBuilder();
            sb.AppendLine("Сервис ЭТП вернул сообщения об ошибках:");
            var errorResponseSerializer = new XmlSerializer(typeof(ErrorResponse));

            // Response must be an Errors XML document. Other text makes Deserialize throw
            // InvalidOperationException instead of SoftException.
            using var reader = new StringReader(response.Response);
            var errorResponse = (ErrorResponse)errorResponseSerializer.Deserialize(reader);
            // With no Error elements, the raw response text is put into the message instead.
            if (errorResponse != null && errorResponse.HasErrors)
            {
                errorResponse.Errors.ForEach(x => sb.AppendLine(x.ErrorMessage));
            }
            else
            {
                sb.AppendLine(response.Response);
            }

            throw new SoftException(sb.ToString());
        }

        /// <summary>
        /// Возвращает токен, полученный по логину и паролю.
        /// Один токен можно использовать для обращения к любым методам веб-сервиса. 
        /// При каждом вызове GetToken текущий токен становится недействительным. 
        /// Состояние текущего токена изначально неопределено.
        /// Срок действия токена - 172800 секунд.
        /// В случае успеха вернет XML документ следующего формата:
        ///     <Token>token</Token>
        /// </summary>
        public async Task<string> GetTokenAsync(string userName, string password)
        {
            // The Response text is returned unparsed, still wrapped in the Token element.
            var response = await ServiceRequestAsync(client => client.GetUITokenAsync(m_clientId, SCHEMA_VERSION, userName, password));
            return response.Response;
        }
    }
}
