namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// Message contents of the tests.
/// </summary>
public static class TestMessages
{
    /// <summary>
    /// A request in a SOAP envelope: the format dispatch knows SOAP, so the provider acknowledges it.
    /// </summary>
    public const string Request = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><r xmlns=\"urn:a\">1</r></soap:Body></soap:Envelope>";
    public const string Response = "<resp xmlns=\"urn:b\">ok</resp>";

    /// <summary>
    /// A GetResponse reply of the SMEV 3 exchange 1.2 with an intermediate status of the request.
    /// </summary>
    public static string GetResponseResponse(Guid originalMessageId, int statusCode, string statusDescription) =>
        $@"<?xml version=""1.0"" encoding=""utf-8""?>
<soap:Envelope xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/"">
  <soap:Body>
    <ns2:GetResponseResponse xmlns:ns2=""urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.2"" xmlns:ns3=""urn://x-artefacts-smev-gov-ru/services/message-exchange/types/basic/1.2"">
      <ns2:ResponseMessage>
        <ns2:Response Id=""SIGNED_BY_SMEV"">
          <ns2:OriginalMessageId>{originalMessageId}</ns2:OriginalMessageId>
          <ns2:SenderProvidedResponseData Id=""SIGNED_BY_PROVIDER"">
            <ns2:MessageID>{Guid.NewGuid()}</ns2:MessageID>
            <ns2:To>reply</ns2:To>
            <ns2:RequestStatus><ns2:StatusCode>{statusCode}</ns2:StatusCode><ns2:StatusDescription>{statusDescription}</ns2:StatusDescription></ns2:RequestStatus>
          </ns2:SenderProvidedResponseData>
        </ns2:Response>
      </ns2:ResponseMessage>
    </ns2:GetResponseResponse>
  </soap:Body>
</soap:Envelope>";
}
