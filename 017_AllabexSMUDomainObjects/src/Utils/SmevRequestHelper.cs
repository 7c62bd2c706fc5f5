/*
 * Builds SMEV request messages for two protocol generations. The two PrepareSmev2Message overloads
 * assemble a Message whose header lists the recipient certificates. Its Body carries the request
 * payload and a system part that PrepareSystemSmev2Message builds from the "Smev.*" keys of a
 * NameValueCollection, throwing a plain Exception when a required key is missing or invalid. For
 * SMEV 3, each Prepare*Message method builds one SOAP operation, and every Signature's SignId
 * repeats the Id of the element it signs. PrepareRequest wraps a body fragment in a SOAP envelope
 * and passes it to SoapHeaderUtils for signing, and GetDescription turns an SMEV 3 interaction
 * status into readable text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Allabex.SMU.DomainObjects.Data.Smev.Platform;
using Message = Allabex.SMU.DomainObjects.Data.Smev.Platform.Message;
using TypeCode = Allabex.SMU.DomainObjects.Data.Smev.Platform.TypeCode;
using Allabex.SMU.Utils.Utils;
using System.Xml;
using System.Collections.Specialized;
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Signature = Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic.Signature;

namespace Allabex.SMU.DomainObjects.Utils
{
    /// <summary>Класс сборки запроса для СМЭВ-сервиса</summary>
    public static class SmevRequestHelper
    {
        /// <summary>Сборка запроса для СМЭВ-сервиса</summary>
        /// <param name="xmlData">Данные запроса - xml текст</param>
        /// <param name="binaryFileName">Вложенный бинарный файл - имя файла</param>
        /// <param name="binaryData">Вложенный бинарный файл - массив байтов файла</param>
        /// <param name="smevVersion">Версия СМЭВ</param>
        /// <param name="certificates">Список сертификатов получателей запроса.</param>
        /// <param name="parameters">Параметры запроса</param>
        public static Message PrepareSmev2Message(string xmlData, string binaryFileName, byte[] binaryData, String smevVersion,
            List<X509Certificate2> certificates, NameValueCollection parameters)
        {
            // The NameValueCollection indexer returns null for an absent key, so a missing name or
            // namespace reaches the Body unchecked; only the system part validates its keys. A
            // null parameters collection fails here with NullReferenceException.
            var codeOfSuppliedService = parameters["Smev.SID"];
            var requestName = parameters["Request.Name"];
            var requestNameSpace = parameters["Request.NameSpace"];

            //Заготовка для СМЭВ-сообщения
            var message = new Message
            {
                SmevVersion = smevVersion,
                Header = new Header
                {
                    SmevVersion = smevVersion
                }
            };
            //Если есть список сертификатов - формируем в заголовке сертификаты получателей.
            if (certificates != null)
            {
                ((Header)message.Header).RepicientCertificates = new List<SmevCertificate>();
                // Every certificate gets the same actor value. An empty list leaves an empty,
                // non-null RepicientCertificates, while a null list leaves the property unset.
                foreach (var cert in certificates)
                {
                    ((Header)message.Header).RepicientCertificates.Add(new SmevCertificate
                    {
                        Autor = "http://smev.gosuslugi.ru/actors/smev",
                        Certificate = cert
                    });
                }
            }

            //Собираем тело запроса: данные запроса и приложенный файл
            var messageData = new SmevMessageData { SmevVersion = smevVersion };

            //данные запроса
            if (!string.IsNullOrEmpty(xmlData))
            {
                // The whole XML text goes into the Data list as a single string. A null or empty
                // xmlData leaves AppData unset, so the body may carry only the attachment.
                var requestData = new SmevAppData() { SmevVersion = smevVersion, Data = new List<string>{xmlData}};
                messageData.AppData = requestData;
            }

            //Вложенный бинарный файл
            if (binaryData != null)
            {
                // The namespace is chosen by SMEV version so that the AppDocument root and both of
                // its children share it.
                var xns = Namespaces.SmevNameSpace(smevVersion);
                // Example: bytes {1, 2, 3} become "AQID". An empty array gives "", yet still
                // produces an AppDocument, because only null skips this block.
                var data = Convert.ToBase64String(binaryData);

                var binXmlData = new XmlDocument();
                // The root declares the namespace as default. The children below are added with an
                // empty prefix in that same namespace, so all three elements stay in one
                // namespace.
                binXmlData.LoadXml(string.Format("<AppDocument xmlns=\"{0}\"></AppDocument>", xns));
                // RequestCode receives binaryFileName as its text, and BinaryData receives the
                // Base64 string built above.
                binXmlData.DocumentElement.AddChildElement("", "RequestCode", xns, binaryFileName);
                binXmlData.DocumentElement.AddChildElement("", "BinaryData", xns, data);
                // The finished XmlDocument is wrapped together with the version, so the attachment
                // serializes alongside AppData in the same SmevMessageData.
                messageData.AppDocument = new SmevAppDocument(binXmlData, smevVersion);
            }

            //Собираем СМЭВ-сообщение
            message.Body = new Body
            {
                MethodName = requestName,
                Namespace = requestNameSpace,
                Message = PrepareSystemSmev2Message(codeOfSuppliedService, smevVersion, parameters),
                MessageData = messageData,
                SmevVersion = smevVersion
            };

            // The caller receives a fully built message. Any missing or invalid system key has
            // already thrown from PrepareSystemSmev2Message inside the Body initializer.
            return message;
        }

        /// <summary>Сборка запроса для СМЭВ-сервиса</summary>
        /// <param name="messageData">Тело сообщения.</param>
        /// <param name="smevVersion">Версия СМЭВ</param>
        /// <param name="certificates">Список сертификатов получателей запроса.</param>
        /// <param name="parameters">Параметры запроса</param>
        public static Message PrepareSmev2Message(SmevMessageData messageData, String smevVersion,
            List<X509Certificate2> certificates, NameValueCollection parameters)
        {
            // Same keys and header handling as the other overload, but the caller supplies a ready
            // SmevMessageData. No AppData or AppDocument is built here, and a null messageData is
            // passed through as is.
            var codeOfSuppliedService = parameters["Smev.SID"];
            var requestName = parameters["Request.Name"];
            var requestNameSpace = parameters["Request.NameSpace"];
            
            //Заготовка для СМЭВ-сообщения
            var message = new Message
            {
                SmevVersion = smevVersion,
                Header = new Header
                {
                    SmevVersion = smevVersion
                }
            };
            //Если есть список сертификатов - формируем в заголовке сертификаты получателей.
            if (certificates != null)
            {
                ((Header)message.Header).RepicientCertificates = new List<SmevCertificate>();
                // As in the other overload, a null list leaves RepicientCertificates unset, and
                // each certificate gets the same actor.
                foreach (var cert in certificates)
                {
                    ((Header)message.Header).RepicientCertificates.Add(new SmevCertificate
                    {
                        Autor = "http://smev.gosuslugi.ru/actors/smev",
                        Certificate = cert
                    });
                }
            }

            //Собираем СМЭВ-сообщение
            message.Body = new Body
            {
                MethodName = requestName,
                Namespace = requestNameSpace,
                Message = PrepareSystemSmev2Message(codeOfSuppliedService, smevVersion, parameters),
                MessageData = messageData,
                SmevVersion = smevVersion
            };

            // The message differs from the other overload only in where its MessageData came from.
            return message;
        }

        /// <summary>Сборка системного сообщения Smev</summary>
        /// <param name="sid">Код вида сведения.</param>
        /// <param name="smevVersion">Версия СМЭВ</param>
        /// <param name="parameters">Параметры запроса с учетом системных полей.</param>
        /// <returns>Сообщение или исключение при неверном системном поле.</returns>
        private static SmevMessage PrepareSystemSmev2Message(string sid, String smevVersion, NameValueCollection parameters)
        {
            // Local time is read once and used as the message Date. Every call therefore stamps
            // the moment the message was assembled.
            var requestDate = DateTime.Now;

            // Статус СМЭВ-сообщения.
            var type = Status.REQUEST;
            // Get returns null for a missing key. Null, an unknown value or a different letter
            // case matches no case, so type keeps REQUEST: "result" stays REQUEST, while "RESULT"
            // becomes RESULT. Unlike TypeCode and ExchangeType, the status never throws.
            switch (parameters.Get("Smev.Status"))
            {
                case "REQUEST":
                    type = Status.REQUEST;
                    break;
                case "RESULT":
                    type = Status.RESULT;
                    break;
                case "STATE":
                    type = Status.STATE;
                    break;
                case "ACCEPT":
                    type = Status.ACCEPT;
                    break;
                case "CANCEL":
                    type = Status.CANCEL;
                    break;
                case "FAILURE":
                    type = Status.FAILURE;
                    break;
                case "INVALID":
                    type = Status.INVALID;
                    break;
                case "NOTIFY":
                    type = Status.NOTIFY;
                    break;
                case "PACKET":
                    type = Status.PACKET;
                    break;
                case "PING":
                    type = Status.PING;
                    break;
                case "PROCESS":
                    type = Status.PROCESS;
                    break;
                case "REJECT":
                    type = Status.REJECT;
                    break;
            }

            // Заготовка для системного сообщения СМЭВ.
            var message = new SmevMessage
            {
                SmevVersion = smevVersion,
                Status = type,
                Date = requestDate,
                RequestIdRef = Guid.NewGuid()
            };

            // Категория сообщения
            var typeCodeSetting = parameters["Smev.TypeCode"];
            // TypeCode is mandatory: null or empty throws first, and only the exact strings GSRV,
            // GFNC and OTHR pass the switch.
            if (string.IsNullOrEmpty(typeCodeSetting))
                throw new Exception("Не указан тип сообщения (TypeCode).");
            switch (typeCodeSetting)
            {
                case "GSRV":
                    message.TypeCode = TypeCode.GSRV;
                    break;
                case "GFNC":
                    message.TypeCode = TypeCode.GFNC;
                    break;
                case "OTHR":
                    message.TypeCode = TypeCode.OTHR;
                    break;
                default:
                    throw new Exception("Указан неверный тип сообщения (TypeCode).");
            }

            // Категория взаимодействия отправителя и получателя СМЭВ-сообщения.
            var exchangeTypeSetting = parameters["Smev.ExchangeType"];
            if (string.IsNullOrEmpty(exchangeTypeSetting))
                throw new Exception("Не указана категория взаимодействия сообщения (ExchangeType)");
            // ExchangeType comes as digit text from "0" to "6". Example: "2" gives OIV1_OIV2,
            // while "7", " 2" or "02" reach the default and throw.
            switch (exchangeTypeSetting)
            {
                case "0":
                    message.ExchangeType = ExchangeType.UNKNOWN;
                    break;
                case "1":
                    message.ExchangeType = ExchangeType.PGU_OIV;
                    break;
                case "2":
                    message.ExchangeType = ExchangeType.OIV1_OIV2;
                    break;
                case "3":
                    message.ExchangeType = ExchangeType.OIV_OIV;
                    break;
                case "4":
                    message.ExchangeType = ExchangeType.IPSH;
                    break;
                case "5":
                    message.ExchangeType = ExchangeType.IPSH_FK;
                    break;
                case "6":
                    message.ExchangeType = ExchangeType.OIV_FK;
                    break;
                default:
                    throw new Exception("Указана неверная категория взаимодействия сообщения (ExchangeType)");
            }

            // The sender code is required, but the name is not checked, so Name may be null.
            var senderCode = parameters["Smev.SenderCode"];
            var senderName = parameters["Smev.SenderName"];
            if (string.IsNullOrEmpty(senderCode))
                throw new Exception("Не указан код системы-потребителя (Sender.Code).");
            message.Sender = new SmevMember
            {
                Code = senderCode,
                Name = senderName,
                SmevVersion = smevVersion
            };

            // The recipient follows the same rule as the sender: the code is required and the name
            // may be null.
            var recipientCode = parameters["Smev.RecipientCode"];
            var recipientName = parameters["Smev.RecipientName"];
            if (string.IsNullOrEmpty(recipientCode))
                throw new Exception("Не указан код системы-поставщика (Recipient.Code).");
            message.Recipient = new SmevMember
            {
                Code = recipientCode,
                Name = recipientName,
                SmevVersion = smevVersion
            };
            
            var originatorCode = parameters["Smev.OriginatorCode"];
            var originatorName = parameters["Smev.OriginatorName"];
            // The originator is optional. It is created when either the code or the name is
            // non-empty, so a member may carry only one of them.
            if (!string.IsNullOrEmpty(originatorCode) || !string.IsNullOrEmpty(originatorName))
            {
                message.Originator = new SmevMember
                {
                    Code = originatorCode,
                    Name = originatorName,
                    SmevVersion = smevVersion
                };
            }
            
            #region Service

            // The service block is skipped only for the exact VER_2_4_5 string. Every other
            // version, including null, enters it.
            if (smevVersion != SmevVersions.VER_2_4_5)
            {
                var serviceName = parameters["Smev.ServiceName"];
                var serviceMnemonic = parameters["Smev.ServiceMnemonic"];
                var serviceVersion = parameters["Smev.ServiceVersion"];
                // Without a ServiceName, both the mnemonic and the version are required. With a
                // ServiceName, they may be null, and the ServiceName alone identifies the service.
                if (string.IsNullOrEmpty(serviceName))
                {
                    if (string.IsNullOrEmpty(serviceMnemonic))
                        throw new Exception("Не указан код сервиса (Service.Mnemonic).");
                    if (string.IsNullOrEmpty(serviceVersion))
                        throw new Exception("Не указана версия сервиса (Service.Version).");
                }
                else
                {
                    message.ServiceName = serviceName;
                }

                // The Service object is built in both branches, so under the ServiceName branch it
                // may hold null Mnemonic and Version.
                message.Service = new SmevService
                {
                    Mnemonic = serviceMnemonic,
                    Version = serviceVersion,
                    SmevVersion = smevVersion
                };
            }

            #endregion

            var oktmo = parameters["Smev.OKTMO"];
            // Only null is filtered here, so an empty OKTMO string is still assigned. Other
            // optional fields use IsNullOrEmpty instead.
            if (oktmo!=null) message.Oktmo = oktmo;

            var originrequestidref = parameters["Smev.OriginRequestIdRef"];
            // The Guid constructor throws FormatException for text that is not a GUID, so an
            // invalid value aborts the whole build.
            if (!string.IsNullOrEmpty(originrequestidref)) message.OriginRequestIdRef = new Guid(originrequestidref);

            // The SID argument becomes ServiceCode. CaseNumber and TestMsg are copied raw, and
            // null when their keys are absent.
            message.ServiceCode = sid;
            message.CaseNumber = parameters["Smev.CaseNumber"];
            message.TestMsg = parameters["Smev.TestMsg"];

            return message;
        }

        /// <summary>
        /// Подготовка простого xml запроса для отправки в веб-сервис Smev-а.
        /// </summary>
        /// <param name="bodyXml">Тело сообщения.</param>
        /// <param name="certificates">Список сертификатов</param>
        /// <returns>Документ с сообщением.</returns>
        public static XmlDocument PrepareRequest(string bodyXml,
            List<SmevCertificate> certificates)
        {
            // Both soapenv and S are bound to the SOAP namespace, so Header and Body carry
            // different prefixes in the same namespace. The wsse and wsu prefixes are declared on
            // the root for the signing step.
            var request = new XmlDocument();
            request.LoadXml(String.Format("<soapenv:Envelope xmlns:soapenv=\"{0}\" xmlns:S=\"{0}\" xmlns:wsse=\"{1}\" xmlns:wsu=\"{2}\"></soapenv:Envelope>", Namespaces.SoapNameSpace, Namespaces.WsseNameSpace, Namespaces.WsuNameSpace));

            // The declaration states utf-8. It is created here, but it does not appear in the
            // document until it is inserted.
            var xmldecl = request.CreateXmlDeclaration("1.0", "utf-8", null);

            var root = request.DocumentElement;

            // XmlDocument accepts a declaration only as its first node, so it is placed before the
            // root element.
            request.InsertBefore(xmldecl, root);

            // подготовка заголовка soap
            request.DocumentElement.AddChildElement("soapenv", "Header", Namespaces.SoapNameSpace);

            // подготовка тела soap
            request.DocumentElement.AddChildElement("S", "Body", Namespaces.SoapNameSpace).InnerXml = bodyXml;

            // добавление подписи и сертификата/ов в документ.
            SoapHeaderUtils.SignXmlSoapHeader(request, certificates);

            // The same document instance given to SignXmlSoapHeader is returned. Body content came
            // from InnerXml, so a malformed bodyXml has already thrown XmlException before
            // signing.
            return request;
        }

        /// <summary>Сборка сообщения запроса для СМЭВ3-сервиса</summary>
        /// <param name="version">параметр версии</param>
        /// <param name="requestData">данные запроса</param>
        /// <param name="personalCertificate">Сертификат пользователя</param>
        /// <param name="systemCertificate">Сертификат системы</param>
        /// <param name="mode">Режим работы в СМЭВ3</param>
        public static Message PrepareSendRequestMessage(string version, string requestData,
            X509Certificate2 personalCertificate, X509Certificate2 systemCertificate,
            Smev3Mode mode)
        {
            //Список данных запроса
            var data = new List<string>();
            // A null requestData leaves the list empty, and then MessagePrimaryContent,
            // PersonalSignature and the early GetXml call are all skipped. An empty string still
            // counts as data.
            if (requestData != null)
                data.Add(requestData);

            //TestMessage - определяется режимом работы
            var testMessage = mode == Smev3Mode.TestEnv || mode == Smev3Mode.ProdEnvTestMsg;

            //Сообщение для отправки
            var smevMessage = new Message
            {
                Body = new Data.Smev.Platform.V3.Body
                {
                    SendRequestRequest = new Data.Smev.Platform.V3.SendRequestRequest
                    {
                        Version = version,
                        SenderProvidedRequestData = new Data.Smev.Platform.V3.SenderProvidedRequestData
                        {
                            Version = version,
                            MessageID = WS.SMEV3.GuidGenerator.GenerateTimeBasedGuid(),
                            ID = "SIGNED_BY_CONSUMER",
                            //Данные для подписи
                            MessagePrimaryContent = data.Count > 0 ?
                                                        new Data.Smev.Platform.V3.Basic.MessagePrimaryContent
                                                        {
                                                            Version = version,
                                                            Data = data,
                                                            Id = personalCertificate == null ? null : "PERSONAL_SIGNATURE"
                                                        } : null,
                            PersonalSignature = (personalCertificate == null || data.Count <= 0)
                                                        ? null
                                                        : new Signature
                                                        {
                                                            Version = version,
                                                            Certificate = personalCertificate,
                                                            SignId = "PERSONAL_SIGNATURE",
                                                            TagName = "PersonalSignature"
                                                        },
                            //Вложенные файлы
                            AttachmentHeaderList = null,
                            RefAttachmentHeaderList = null,
                            //TestMessage - определяется режимом работы
                            TestMessage = testMessage
                        },
                        //Вложения
                        AttachmentContentList = null,
                        //System Signature
                        CallerInformationSystemSignature = new Signature
                        {
                            Version = version,
                            TagName = "CallerInformationSystemSignature",
                            SignId = "SIGNED_BY_CONSUMER",
                            Certificate = systemCertificate
                        }
                    }
                },
                SmevVersion = "3",
                Smev3Mode = mode,
                SoapOperationName = "SendRequest"
            };

            //Для подписи тела сообщения, сразу сериализуем его и подписываем - для сокращения вызовов serialize/deserialize
            if (personalCertificate != null && data.Count > 0)
                smevMessage.GetXml();

            // PersonalSignature is non-null exactly when the early GetXml call ran: a personal
            // certificate was given and the data list is non-empty. The system signature is always
            // attached, with SignId "SIGNED_BY_CONSUMER" matching the request data ID.
            return smevMessage;
        }

        /// <summary>
        /// Which answers GetResponse takes from the queue: those of the node <see cref="NodeID"/> (none:
        /// those sent without a node), and, when set, of the root element
        /// <see cref="RootElementLocalName"/> in <see cref="NamespaceUri"/>.
        /// </summary>
        public class MessageFilter
        {
            /// <summary>
            /// Copied into MessageTypeSelector.NodeID. When the filter is null, the selector's
            /// NodeID, NamespaceUri and RootElementLocalName are all null.
            /// </summary>
            public string NodeID { get; set; }

            /// <summary>
            /// Sent together with RootElementLocalName to pick answers by the root element of their
            /// content.
            /// </summary>
            public Uri NamespaceUri { get; set; }

            /// <summary>
            /// Local name of the root element only, without a prefix. Its namespace comes from
            /// NamespaceUri.
            /// </summary>
            public string RootElementLocalName { get; set; }
        }

        /// <summary>
        /// The GetResponse message that takes the next answer of <paramref name="filter"/> from the
        /// queue, signed with the system certificate (null: the sender's certificate from the settings).
        /// </summary>
        public static Message PrepareGetResponseMessage(string version, X509Certificate2 systemCertificate,
            MessageFilter filter, Smev3Mode mode)
        {
            // The null-conditional reads let a null filter produce empty selector fields instead
            // of throwing. The selector Id "SIGNED_BY_CALLER" is the element the system signature
            // refers to, and Timestamp is local time at build.
            return new Message
            {
                Body = new Data.Smev.Platform.V3.Body
                {
                    GetResponseRequest = new Data.Smev.Platform.V3.GetResponseRequest
                    {
                        Version = version,
                        MessageTypeSelector = new Data.Smev.Platform.V3.Basic.MessageTypeSelector
                        {
                            Version = version,
                            Id = "SIGNED_BY_CALLER",
                            NamespaceUri = filter?.NamespaceUri,
                            RootElementLocalName = filter?.RootElementLocalName,
                            Timestamp = DateTime.Now,
                            NodeID = filter?.NodeID
                        },
                        CallerInformationSystemSignature = new Signature
                        {
                            Version = version,
                            TagName = "CallerInformationSystemSignature",
                            SignId = "SIGNED_BY_CALLER",
                            Certificate = systemCertificate
                        }
                    }
                },
                SmevVersion = "3",
                Smev3Mode = mode,
                SoapOperationName = "GetResponse"
            };
        }

        /// <summary>
        /// The Ack message that confirms the answer <paramref name="messageId"/> was taken, signed with
        /// the system certificate (null: the sender's certificate from the settings).
        /// </summary>
        public static Message PrepareAckMessage(string version, X509Certificate2 systemCertificate,
            string messageId, Smev3Mode mode)
        {
            // The message ID goes to the AckTargetMessage constructor. Accepted is always true, so
            // this method never builds a rejection, and the signature again targets the
            // "SIGNED_BY_CALLER" element.
            return new Message
            {
                Body = new Data.Smev.Platform.V3.Body
                {
                    AckRequest = new Data.Smev.Platform.V3.AckRequest
                    {
                        Version = version,
                        AckTargetMessage = new Data.Smev.Platform.V3.Basic.AckTargetMessage(messageId)
                        {
                            Version = version,
                            Id = "SIGNED_BY_CALLER",
                            Accepted = true
                        },
                        CallerInformationSystemSignature = new Signature
                        {
                            Version = version,
                            TagName = "CallerInformationSystemSignature",
                            SignId = "SIGNED_BY_CALLER",
                            Certificate = systemCertificate
                        }
                    }
                },
                SmevVersion = "3",
                Smev3Mode = mode,
                SoapOperationName = "Ack"
            };
        }

        /// <summary>
        /// The GetIncomingQueueStatistics message that asks how many messages wait in the caller's
        /// incoming queues, signed with the system certificate (null: the sender's certificate from the
        /// settings).
        /// </summary>
        public static Message PrepareGetIncomingQueueStatisticsMessage(string version, X509Certificate2 systemCertificate,
            Smev3Mode mode)
        {
            // The request element itself carries Id "SIGNED_BY_CALLER" and a local Timestamp. The
            // signature therefore covers the whole statistics request, and it has no other
            // content.
            return new Message
            {
                Body = new Data.Smev.Platform.V3.Body
                {
                    GetIncomingQueueStatisticsRequest = new Data.Smev.Platform.V3.GetIncomingQueueStatisticsRequest
                    {
                        Version = version,
                        Timestamp = DateTime.Now,
                        Id = "SIGNED_BY_CALLER",
                        CallerInformationSystemSignature = new Signature
                        {
                            Version = version,
                            TagName = "CallerInformationSystemSignature",
                            SignId = "SIGNED_BY_CALLER",
                            Certificate = systemCertificate
                        }
                    }
                },
                SmevVersion = "3",
                Smev3Mode = mode,
                SoapOperationName = "GetIncomingQueueStatistics"
            };
        }

        /// <summary>Определяет описания статусов СМЭВ 3 для человека</summary>
        /// <returns>Описание статуса</returns>
        public static string GetDescription(this Data.Smev.Platform.V3.Basic.InteractionStatus status)
        {
            // Extension method on InteractionStatus. Each listed value maps to a fixed Russian
            // phrase.
            switch (status)
            {
                case Data.Smev.Platform.V3.Basic.InteractionStatus.requestIsAcceptedBySmev:
                    return "Запрос доставляется поставщику";
                case Data.Smev.Platform.V3.Basic.InteractionStatus.underProcessing:
                    return "Обрабатывается поставщиком сервиса";
                case Data.Smev.Platform.V3.Basic.InteractionStatus.requestIsQueued:
                    return "Запрос находится в очереди на асинхронную проверку";
                case Data.Smev.Platform.V3.Basic.InteractionStatus.requestIsRejectedBySmev:
                    return "Запрос не прошёл асинхронную проверку";
                case Data.Smev.Platform.V3.Basic.InteractionStatus.responseIsAcceptedBySmev:
                    return "Запрос выполнен или отвергнут поставщиком сервиса; ответ находится в очереди СМЭВ";
                case Data.Smev.Platform.V3.Basic.InteractionStatus.cancelled:
                    return "Запрос отменён потребителем сервиса";
                case Data.Smev.Platform.V3.Basic.InteractionStatus.doesNotExist:
                    return "Запрос с таким Id не найден в БД СМЭВ";
                case Data.Smev.Platform.V3.Basic.InteractionStatus.responseIsDelivered:
                    return "Ответ получен потребителем сервиса";
                // Any status not listed above throws instead of returning a fallback text, so
                // callers must handle the exception for new or unexpected values.
                default:
                    throw new Exception("Не удалось распознать статус статус сообщения");
            }
        }
    }
}
