/*
 * Builds SMEV SOAP messages from keyed parameters and posts XML to a service over HTTP. A caller
 * fills a NameValueCollection using the SmevHeaderParams keys and calls a PrepareMessage overload.
 * That returns a Message whose Body carries a SmevMessage built by PrepareSmevMessage. The caller
 * then passes the Message to Request, which serialises it with GetXml and posts it. PrepareRequest
 * is a separate step that wraps a body fragment in a SOAP envelope and hands it to
 * SoapHeaderUtils.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform;
using Allabex.SMU.Utils.Utils;
using TypeCode = Allabex.SMU.DomainObjects.Data.Smev.Platform.TypeCode;

namespace Allabex.SMU.DomainObjects.Utils
{
    public static class SmevRequestHepler
    {
        /// <summary>
        /// Uses the Message's own HttpHeaderParams, which only the PrepareMessage overload taking
        /// httpHeaderParams sets; otherwise no extra headers are sent unless the caller sets the
        /// property.
        /// </summary>
        public static string Request(string address, Message smevRequest)
        {
            return Request(address, smevRequest.GetXml(), smevRequest.HttpHeaderParams);
        }

        /// <summary>
        /// Saves the document as UTF-8 into memory and reads it back as text, so the posted string
        /// is exactly what XmlDocument.Save writes.
        /// </summary>
        public static string Request(string address, XmlDocument xmlDocument, NameValueCollection httpHeaderParams)
        {
            using (var stream = new MemoryStream())
            {
                using (var xmlWriter = new XmlTextWriter(stream, Encoding.UTF8))
                {
                    xmlDocument.Save(xmlWriter);
                    // Save leaves the position at the end of the stream; without rewinding,
                    // ReadToEnd would return an empty string.
                    stream.Position = 0;

                    using (var streamReader = new StreamReader(stream))
                    {
                        return Request(address, streamReader.ReadToEnd(), httpHeaderParams);
                    }
                }
            }
        }

        /// <summary>
        /// Posts the string as a UTF-8 text/xml body and returns the response text. Failures come
        /// back as strings: the body of an HTTP error response if it has one, otherwise the
        /// WebException message, and a fixed text for other exceptions raised inside the try.
        /// </summary>
        public static string Request(string address, string requestString, NameValueCollection httpHeaderParams)
        {
            try
            {
                var webRequest = (HttpWebRequest)WebRequest.Create(address);

                webRequest.Method = "POST";
                webRequest.ContentType = "text/xml; charset=utf-8";
                webRequest.Proxy.Credentials = CredentialCache.DefaultCredentials;
                // Accepts gzip or deflate responses; ReadToEnd below then sees the decompressed
                // text.
                webRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                if (httpHeaderParams != null)
                {
                    // Each name/value pair becomes an HTTP header; a null collection means no
                    // extra headers.
                    webRequest.Headers.Add(httpHeaderParams);
                }

                var encoding = new UTF8Encoding();

                byte[] bytes = encoding.GetBytes(requestString);

                Stream newStream = webRequest.GetRequestStream();
                newStream.Write(bytes, 0, bytes.Length);
                newStream.Close();

                // Stays empty for a success status other than 200, for example 202 Accepted, since
                // only OK is read.
                var result = "";

                using (var httpWebResponse = (HttpWebResponse)webRequest.GetResponse())
                {
                    if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                    {
                        var responseStream = httpWebResponse.GetResponseStream();

                        if (responseStream == null)
                        {
                            throw new Exception("Отсуствуе результат запроса.");
                        }

                        var streamReader = new StreamReader(responseStream);
                        result = streamReader.ReadToEnd();

                        streamReader.Close();
                    }

                    httpWebResponse.Close();
                }

                return result;
            }
            catch (WebException webException)
            {
                // Error statuses such as 500 arrive as a WebException; a fault body in that
                // response is returned just like a normal result, so the return value alone does
                // not show whether the call succeeded.
                if (webException.Response != null)
                {
                    using (var faultResponse = webException.Response)
                    {
                        var faultStream = faultResponse.GetResponseStream();

                        if (faultStream != null)
                        {
                            using (var reader = new StreamReader(faultStream))
                            {
                                var faultBody = reader.ReadToEnd();

                                return faultBody;
                            }
                        }
                    }
                }

                // Reached when there is no response at all, such as on a connection failure, or
                // when the error response has no stream.
                return webException.Message;
            }
            catch (Exception)
            {
                // Also catches the missing-stream exception thrown above, and replaces its details
                // with a fixed message.
                return "Ошибка запроса к сервису";
            }
        }

        /// <summary>
        /// Builds a Message from raw application XML and/or one binary attachment. Request.Name and
        /// Request.NameSpace become the body's method name and namespace, and Smev.SID becomes
        /// ServiceCode. Missing or invalid header parameters make PrepareSmevMessage throw.
        /// HttpHeaderParams is not set here.
        /// </summary>
        public static Message PrepareMessage(string xmlData, string binaryFileName, byte[] binaryData, string smevVersion, List<System.Security.Cryptography.X509Certificates.X509Certificate2> certificates, NameValueCollection parameters)
        {
            var requestName = parameters[SmevHeaderParams.REQUEST_NAME];
            var requestNameSpace = parameters[SmevHeaderParams.REQUEST_NAMESPACE];
            var sid = parameters[SmevHeaderParams.SID];

            var message = new Message { SmevVersion = smevVersion, Header = new Header { SmevVersion = smevVersion } };

            // With null certificates the recipient certificate list stays unset; otherwise each
            // certificate is wrapped with the same fixed actor URI.
            if (certificates != null)
            {
                message.Header.RepicientCertificates = new List<SmevCertificate>();

                foreach (var x509Certificate2 in certificates)
                {
                    message.Header.RepicientCertificates.Add(new SmevCertificate { Autor = "http://smev.gosuslugi.ru/actors/smev", Certificate = x509Certificate2 });
                }
            }

            var smevMessageData = new SmevMessageData { SmevVersion = smevVersion };

            // AppData holds the XML as a single string entry and is created only for non-empty
            // xmlData.
            if (!string.IsNullOrEmpty(xmlData))
            {
                var smevAppData = new SmevAppData { SmevVersion = smevVersion, Data = new List<string> { xmlData } };

                smevMessageData.AppData = smevAppData;
            }

            // The attachment goes into an AppDocument element in the version's SMEV namespace,
            // with binaryFileName as RequestCode and the bytes as Base64 BinaryData; for example,
            // three bytes become four Base64 characters. An empty array still produces an
            // AppDocument, while null skips it.
            if (binaryData != null)
            {
                var smevAppDocument = new XmlDocument();
                smevAppDocument.LoadXml(string.Format("<AppDocument xmlns=\"{0}\"></AppDocument>", Namespaces.SmevNameSpace(smevVersion)));

                XmlUtils.AddChildElement(smevAppDocument.DocumentElement, "", "RequestCode", Namespaces.SmevNameSpace(smevVersion), binaryFileName);
                XmlUtils.AddChildElement(smevAppDocument.DocumentElement, "", "BinaryData", Namespaces.SmevNameSpace(smevVersion), Convert.ToBase64String(binaryData));
                smevMessageData.AppDocument = new SmevAppDocument(smevAppDocument, smevVersion);
            }

            message.Body = new Body { MethodName = requestName, Namespace = requestNameSpace, Message = PrepareSmevMessage(sid, smevVersion, parameters), MessageData = smevMessageData, SmevVersion = smevVersion, };

            return message;
        }

        /// <summary>
        /// Same header and body assembly as the other overload, but the caller supplies the
        /// finished SmevMessageData. The HTTP headers are stored on the Message so that
        /// Request(address, Message) sends them.
        /// </summary>
        public static Message PrepareMessage(SmevMessageData messageData, string smevVersion, List<System.Security.Cryptography.X509Certificates.X509Certificate2> certificates, NameValueCollection parameters, NameValueCollection httpHeaderParams)
        {
            var requestName = parameters[SmevHeaderParams.REQUEST_NAME];
            var requestNameSpace = parameters[SmevHeaderParams.REQUEST_NAMESPACE];
            var sid = parameters[SmevHeaderParams.SID];

            var message = new Message { SmevVersion = smevVersion, Header = new Header { SmevVersion = smevVersion } };

            if (certificates != null)
            {
                message.Header.RepicientCertificates = new List<SmevCertificate>();

                foreach (var x509Certificate2 in certificates)
                {
                    message.Header.RepicientCertificates.Add(new SmevCertificate { Autor = "http://smev.gosuslugi.ru/actors/smev", Certificate = x509Certificate2 });
                }
            }

            message.Body = new Body { MethodName = requestName, Namespace = requestNameSpace, Message = PrepareSmevMessage(sid, smevVersion, parameters), MessageData = messageData, SmevVersion = smevVersion };
            message.HttpHeaderParams = httpHeaderParams;

            return message;
        }

        /// <summary>
        /// Turns the Smev.* parameters into a SmevMessage and throws a plain Exception at the first
        /// missing or invalid required value. Each call stamps the local current time and a fresh
        /// random RequestIdRef, so two messages built from the same parameters still differ.
        /// </summary>
        private static SmevMessage PrepareSmevMessage(string sid, string smevVersion, NameValueCollection parameters)
        {
            var current = DateTime.Now;
            var status = Status.REQUEST;

            // Matching is case-sensitive; a missing key or an unknown value such as "request"
            // leaves the default REQUEST.
            switch (parameters.Get(SmevHeaderParams.STATUS))
            {
                case "REQUEST":
                    status = Status.REQUEST;
                    break;
                case "RESULT":
                    status = Status.RESULT;
                    break;
                case "STATE":
                    status = Status.STATE;
                    break;
                case "ACCEPT":
                    status = Status.ACCEPT;
                    break;
                case "CANCEL":
                    status = Status.CANCEL;
                    break;
                case "FAILURE":
                    status = Status.FAILURE;
                    break;
                case "INVALID":
                    status = Status.INVALID;
                    break;
                case "NOTIFY":
                    status = Status.NOTIFY;
                    break;
                case "PACKET":
                    status = Status.PACKET;
                    break;
                case "PING":
                    status = Status.PING;
                    break;
                case "PROCESS":
                    status = Status.PROCESS;
                    break;
                case "REJECT":
                    status = Status.REJECT;
                    break;
            }

            var smevMessage = new SmevMessage
            {
                SmevVersion = smevVersion,
                Status = status,
                Date = current,
                RequestIdRef = Guid.NewGuid(),
            };

            // NameValueCollection joins repeated keys with commas, so TypeCode added twice as GSRV
            // yields "GSRV,GSRV" and fails the switch below.
            var typeCode = parameters[SmevHeaderParams.TYPE_CODE];

            if (string.IsNullOrEmpty(typeCode))
            {
                throw new Exception("Не указан тип сообщения (TypeCode).");
            }

            switch (typeCode)
            {
                case "GSRV":
                    smevMessage.TypeCode = TypeCode.GSRV;
                    break;
                case "GFNC":
                    smevMessage.TypeCode = TypeCode.GFNC;
                    break;
                case "OTHR":
                    smevMessage.TypeCode = TypeCode.OTHR;
                    break;
                default:
                    throw new Exception("Указан неверный тип сообщения (TypeCode).");
            }

            var exchangeType = parameters[SmevHeaderParams.EXCHANGE_TYPE];

            if (string.IsNullOrEmpty(exchangeType))
            {
                throw new Exception("Не указана категория взаимодействия сообщения (ExchangeType)");
            }

            // Accepted values are the digit strings "0" to "6"; anything else, including " 1" with
            // a leading space, throws.
            switch (exchangeType)
            {
                case "0":
                    smevMessage.ExchangeType = ExchangeType.UNKNOWN;
                    break;
                case "1":
                    smevMessage.ExchangeType = ExchangeType.PGU_OIV;
                    break;
                case "2":
                    smevMessage.ExchangeType = ExchangeType.OIV1_OIV2;
                    break;
                case "3":
                    smevMessage.ExchangeType = ExchangeType.OIV_OIV;
                    break;
                case "4":
                    smevMessage.ExchangeType = ExchangeType.IPSH;
                    break;
                case "5":
                    smevMessage.ExchangeType = ExchangeType.IPSH_FK;
                    break;
                case "6":
                    smevMessage.ExchangeType = ExchangeType.OIV_FK;
                    break;
                default:
                    throw new Exception("Указана неверная категория взаимодействия сообщения (ExchangeType)");
            }

            var senderCode = parameters[SmevHeaderParams.SENDER_CODE];
            var senderName = parameters[SmevHeaderParams.SENDER_NAME];

            if (string.IsNullOrEmpty(senderCode))
            {
                throw new Exception("Не указан код системы-потребителя (Sender.Code).");
            }

            smevMessage.Sender = new SmevMember
            {
                Code = senderCode,
                Name = senderName,
                SmevVersion = smevVersion,
            };

            var recipientCode = parameters[SmevHeaderParams.RECIPIENT_CODE];
            var recipientName = parameters[SmevHeaderParams.RECIPIENT_NAME];

            if (string.IsNullOrEmpty(senderCode))
            {
                throw new Exception("Не указан код системы-поставщика (Recipient.Code).");
            }

            smevMessage.Recipient = new SmevMember
            {
                Code = recipientCode,
                Name = recipientName,
                SmevVersion = smevVersion,
            };

            var originatorCode = parameters[SmevHeaderParams.ORIGINATOR_CODE];
            var originatorName = parameters[SmevHeaderParams.ORIGINATOR_NAME];

            // An Originator is added when either its code or its name is present, so one of the
            // two may be null.
            if (!string.IsNullOrEmpty(originatorCode) || !string.IsNullOrEmpty(originatorName))
            {
                smevMessage.Originator = new SmevMember
                {
                    Code = originatorCode,
                    Name = originatorName,
                    SmevVersion = smevVersion,
                };
            }

            // For any version string other than rev111111 a Service block is added. When
            // SenderName is empty, Mnemonic and Version become required; when it is set,
            // ServiceName is copied and the service fields may be null.
            if (smevVersion != "rev111111")
            {
                var serviceName = parameters[SmevHeaderParams.SERVICE_NAME];
                var serviceMnemonic = parameters[SmevHeaderParams.SERVICE_MNEMONIC];
                var serviceVersion = parameters[SmevHeaderParams.SERVICE_VERSION];

                if (string.IsNullOrEmpty(senderName))
                {
                    if (string.IsNullOrEmpty(serviceMnemonic))
                    {
                        throw new Exception("Не указан код сервиса (Service.Mnemonic).");
                    }

                    if (string.IsNullOrEmpty(serviceVersion))
                    {
                        throw new Exception("Не указана версия сервиса (Service.Version).");
                    }
                }
                else
                {
                    smevMessage.ServiceName = serviceName;
                }

                smevMessage.Service = new SmevService
                {
                    Mnemonic = serviceMnemonic,
                    Version = serviceVersion,
                    SmevVersion = smevVersion,
                };
            }

            var oktmo = parameters[SmevHeaderParams.OKTMO];

            // Only a missing key is skipped; an empty OKTMO value is still assigned.
            if (oktmo != null)
            {
                smevMessage.Oktmo = oktmo;
            }

            var originRequestIdRef = parameters[SmevHeaderParams.ORIGIN_REQUEST_ID_REF];

            if (!string.IsNullOrEmpty(originRequestIdRef))
            {
                // The Guid constructor throws FormatException on text that is not a GUID, and that
                // exception reaches the caller of PrepareMessage.
                smevMessage.OriginRequestIdRef = new Guid(originRequestIdRef);
            }

            // These three values are copied as given and are null when their keys are absent.
            smevMessage.ServiceCode = sid;
            smevMessage.CaseNumber = parameters[SmevHeaderParams.CASE_NUMBER];
            smevMessage.TestMsg = parameters[SmevHeaderParams.TEST_MSG];

            return smevMessage;
        }

        /// <summary>
        /// Wraps a body XML fragment in a SOAP envelope that has an XML declaration, an empty
        /// Header and a Body. The envelope namespace is bound to both soapenv and S, so bodyXml can
        /// use either prefix for it.
        /// </summary>
        public static XmlDocument PrepareRequest(string bodyXml, List<SmevCertificate> certificates)
        {
            var document = new XmlDocument();

            document.LoadXml(string.Format("<soapenv:Envelope xmlns:soapenv=\"{0}\" xmlns:S=\"{0}\" xmlns:wsse=\"{1}\" xmlns:wsu=\"{2}\"></soapenv:Envelope>", Namespaces.SoapNameSpace, Namespaces.WsseNameSpace, Namespaces.WsuNameSpace));

            var xmlDeclaration = document.CreateXmlDeclaration("1.0", "utf-8", null);

            var xmlElement = document.DocumentElement;

            document.InsertBefore(xmlDeclaration, xmlElement);

            XmlUtils.AddChildElement(document.DocumentElement, "soapenv", "Header", Namespaces.SoapNameSpace);

            var body = XmlUtils.AddChildElement(document.DocumentElement, "S", "Body", Namespaces.SoapNameSpace);

            // The InnerXml setter parses bodyXml with the envelope's prefixes in scope and throws
            // XmlException if the fragment is not well-formed.
            body.InnerXml = bodyXml;

            // This call comes after the body is filled, so SoapHeaderUtils receives the complete
            // envelope.
            SoapHeaderUtils.SignXmlSoapHeader(document, certificates);

            return document;
        }
    }
}
