using System.Text;

using Allabex.Core.Serialization.Json;
using Allabex.Reflection;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.Utils.Web;
using Allabex.SMEV.WS.Serialization;

using Newtonsoft.Json;

namespace Allabex.SMEV.WS.SOAP.Client;

/// <summary>
/// Информация об ответе от SOAP-сервиса
/// </summary>
[JsonSerializable]
[Serializable]
public class SoapResponse
{
    /// <summary>
    /// Версия протокола SOAP
    /// </summary>
    public SoapVersion SoapVersion { get; set; }

    /// <summary>
    /// Ответ сервера
    /// </summary>
    public byte[] Response { get; set; }

    /// <summary>
    /// Кодировка ответа
    /// </summary>
    [JsonConverter(typeof(JsonEncodingConverter))]
    public Encoding Encoding
    {
        // Falls back to UTF-8 when no encoding was set, so a null assignment later reads back as
        // UTF-8 rather than null.
        get => _encoding ?? (_encoding = EncodingExtension.UTF8);
        set => _encoding = value;
    }

    /// <summary>
    /// Kept out of binary and JSON serialization; the public Encoding property carries the value
    /// through its own converter.
    /// </summary>
    [NonSerialized][JsonIgnore]private Encoding _encoding;

    /// <summary>
    /// Ответ сервера
    /// </summary>
    [JsonIgnore]
    public string ResponseString
    {
        get => GetResponseString();
        set => SetResponse(value);
    }

    private void SetResponse(string responseString)
    {
        // An empty or null string clears Response to null instead of storing a zero-length array.
        Response = string.IsNullOrEmpty(responseString)
            ? null
            : Encoding.GetBytes(responseString);
    }

    private string GetResponseString()
    {
        // Both a null and a zero-length Response read back as null, so "" and null are
        // indistinguishable here.
        return Response == null || Response.Length == 0
            ? null
            : new StreamReader(new MemoryStream(Response), Encoding, detectEncodingFromByteOrderMarks: true).ReadToEnd();
    }

    /// <summary>
    /// Исключение
    /// </summary>
    public Exception Exception { get; set; }

    /// <summary>
    /// HTTP-код ответа
    /// </summary>
    public HttpStatus HttpStatus { get; set; }

    /// <summary>
    /// Дробросить исключение если оно было
    /// </summary>
    public void TryThrowException()
    {
        // Only rethrows when no response body was captured; an error that still returned a body,
        // such as a SOAP fault, does not throw here.
        if (Response == null)
            Exception?.RethrowRemoteException();
    }

    /// <summary>
    /// Возвращает представление текущего объекта
    /// </summary>
    /// <returns>
    /// Информация о текущем объекте
    /// </returns>
    public override string ToString()
    {
        // A body takes priority over the exception message; an empty array still goes this way and
        // yields null from ResponseString.
        if (Response != null)
        {
            return ResponseString;
        }
        if (!string.IsNullOrEmpty(Exception?.Message))
        {
            return Exception.Message;
        }

        return base.ToString();
    }
}
