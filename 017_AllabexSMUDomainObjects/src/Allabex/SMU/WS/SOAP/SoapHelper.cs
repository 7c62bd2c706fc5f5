/*
 * Posts one SOAP envelope with HttpWebRequest and returns the response body as text. Both sides of
 * the exchange are recorded in a SoapRequestInfo, which the optional callback receives whether the
 * exchange succeeds or throws. The operationName argument becomes the quoted SOAPAction header
 * value, and SoapClient passes the WSDL soapAction there.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Allabex.SMU.WS.SOAP
{
    /// <summary>
    /// Sends a SOAP 1.1 envelope by HTTP POST (text/xml, SOAPAction = the operation name) and gives
    /// back the response text; a SOAP fault sent with an HTTP error status is read as the response.
    /// </summary>
    public static class SoapHelper
    {
        public static string SoapRequest(string uri, IWebProxy proxy, string operationName, string soapEnvelope, Action<SoapRequestInfo> onExchanged)
        {
            var info = new SoapRequestInfo();
            try
            {
                info.Request = info.RequestEncoding.GetBytes(soapEnvelope ?? string.Empty);
                var request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = "POST";
                request.ContentType = "text/xml; charset=utf-8";
                request.Headers.Add("SOAPAction", "\"" + operationName + "\"");
                if (proxy != null)
                    request.Proxy = proxy;
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(info.Request, 0, info.Request.Length);
                }

                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException ex) when (ex.Response is HttpWebResponse)
                {
                    // An HTTP error status that comes with a response, such as a SOAP fault, is
                    // read like a success; a WebException without a response still propagates.
                    response = (HttpWebResponse)ex.Response;
                }

                using (response)
                using (var stream = response.GetResponseStream())
                using (var memory = new MemoryStream())
                {
                    stream?.CopyTo(memory);
                    info.Response = memory.ToArray();
                    // The body is decoded with the charset the server declares. Without one it
                    // stays UTF-8 without a BOM, and an unknown charset name makes GetEncoding
                    // throw, which the catch records.
                    if (!string.IsNullOrEmpty(response.CharacterSet))
                        info.ResponseEncoding = Encoding.GetEncoding(response.CharacterSet);
                }
                return info.ResponseString;
            }
            catch (Exception ex)
            {
                info.Exception = ex;
                throw;
            }
            finally
            {
                onExchanged?.Invoke(info);
            }
        }
    }
}
