/*
 * Converts the header of a SMEV message between an XmlDocument and the public fields of this
 * class, in both directions. The XML constructor finds the Message element in the namespace
 * returned for the given SMEV version and copies each known child into a field: nested members and
 * the service become their own objects, and codes become enum values. GetXml goes the other way,
 * adding elements to the document built by the base class in the namespace of the stored
 * SmevVersion. That shared version string is what keeps the read and write namespaces the same.
 * Fields whose source element is missing or unrecognised keep their default values.
 */
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
	/// <summary>
	/// Сообщение <аbbr title="Федеральная государственная информационная система">ФЕРИ</аbbr> в общем виде.
	/// </summary>
	/// <remarks>По спецификации: Сведения о Сообщении</remarks>
	[System.Serializable]
	public class SmevMessage : SmevMessageBase
	{
		

		/// <summary>
		/// Отправитель сообщения.
		/// </summary>
		/// <remarks>По спецификации: отправитель; тип - элемент <c>Member</c></remarks>
		public SmevMember Sender;

		/// <summary>
		/// Получатель сообщения.
		/// </summary>
		/// <remarks>По спецификации: получатель; тип - элемент <c>Member</c></remarks>
		public SmevMember Recipient;

		/// <summary>
		/// Инициатор запроса или ответа на запрос.
		/// </summary>
		/// <remarks>По спецификации: участник, формирующий запрос, или участник, на запрос которого формируется ответ;
		/// тип - элемент <c>Member</c>
		/// </remarks>
		public SmevMember Originator;

		/// <summary>
		/// Информация о сервисе ИС (для которого сформирован запрос).
		/// </summary>
		/// <remarks>По спецификации: Описание ТЭП - серсиса ИС (для которого сформирован запрос); тип - элемент
		/// <c>Service</c>
		/// </remarks>
		public SmevService Service;

		/// <summary>
		/// Короткое описание (наименование) сервиса.
		/// </summary>
		/// <remarks>По спецификации: краткое описание (<c>Service/ServiceName</c>); тип - элемент <c>String(255)</c>
		/// </remarks>
		public string ServiceName;

		/// <summary>
		/// Тип сообщения согласно перечню используемых в ФЕРИ типов.
		/// </summary>
		/// <remarks>По спецификации: элемент <c>TypeCode</c></remarks>
		public TypeCode TypeCode;

		/// <summary>
		/// Статус сообщения согласно перечню используемых в ФЕРИ статусов.
		/// </summary>
		/// <remarks>По спецификации: элемент <c>Status</c></remarks>
		public Status Status;

		/// <summary>
		/// Дата создания сообщения.
		/// </summary>
		/// <remarks>По спецификации: элемент <c>Date</c></remarks>
		public System.DateTime Date;

		/// <summary>
		/// INTERNAL. Уникальный идентификатор исходного ответа.
		/// </summary>
		/// <remarks>По спецификации: элемент <c>RequestIdRef</c></remarks>
		public System.Guid RequestIdRef;

		/// <summary>
		/// INTERNAL. Уникальный идентификатор запроса, отправленного узлом-отправителем в одном сообщении с документом
		/// при передаче через узлы смежных ИС других операторов.
		/// </summary>
		/// <remarks>По спецификации: элемент <c>OriginRequestIdRef</c></remarks>
		public System.Guid OriginRequestIdRef;

		/// <summary>
		/// Код сервиса ФЕРИ.
		/// </summary>
		/// <remarks>По спецификации: элемент <c>ServiceCode</c></remarks>
		public string ServiceCode;

		/// <summary>
		/// Номер транзакции (при наличии).
		/// </summary>
		/// <remarks>По спецификации: элемент <c>CaseNumber</c></remarks>
		public string CaseNumber;

		/// <summary>
		/// Признак сообщения, передаваемого между разными группами участников ФЕРИ.
		/// </summary>
		/// <remarks>По спецификации: элемент <c>ExchangeType</c></remarks>
		public ExchangeType ExchangeType;

		/// <summary>
		/// INTERNAL. Указатель на то, что сообщение используется для тестирования.
		/// </summary>
		/// <remarks>По спецификации: элемент <c>TestMsg</c></remarks>
		public string TestMsg;

		/// <summary>
		/// ОКТМО к которому относятся сообщения.
		/// </summary>
		/// <remarks>По спецификации: элемент <c>OKTMO</c></remarks>
		public string Oktmo;

		/// <summary>
		/// Набор сообщений для передачи перечня сообщей.
		/// </summary>
		/// <remarks>По спецификации: список сообщений</remarks>
		public SmevSubMessageBase[] SubMessages;

		/// <summary>
		/// Leaves every field at its language default and does not set SmevVersion; callers fill
		/// the fields, and the version, before calling GetXml, because GetXml uses that version to
		/// pick the namespace.
		/// </summary>
		public SmevMessage()
		{
		}

		/// <summary>
		/// Parses one message header from the whole document, looking up each child of Message by
		/// name in the version's namespace, so the order of the children in the input does not
		/// affect the result.
		/// </summary>
		public SmevMessage(XmlDocument xmlDocument, string smevVersion)
		{
			// Stored first so that the object remembers which namespace it was read from, which
			// GetXml later writes back into.
			this.SmevVersion = smevVersion;

			XmlElement xmlSmevMessage = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlDocument, "Message",
			                                                               Namespaces.SmevNameSpace(smevVersion));
			// Without a Message element in the expected namespace nothing below runs: no exception
			// is thrown and all fields stay at their defaults, for example Sender is null and
			// RequestIdRef is Guid.Empty.
			if (xmlSmevMessage != null)
			{
				XmlElement xmlSender = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "Sender",
				                                                          Namespaces.SmevNameSpace(smevVersion));
				if (xmlSender != null)
				{
					// Parsing of the member's own content is left to SmevMember, which gets the
					// same version so it searches the same namespace.
					this.Sender = new SmevMember(xmlSender, smevVersion);
				}

				XmlElement xmlRecipient = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "Recipient",
				                                                             Namespaces.SmevNameSpace(smevVersion));
				if (xmlRecipient != null)
				{
					this.Recipient = new SmevMember(xmlRecipient, smevVersion);
				}

				XmlElement xmlOriginator = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "Originator",
				                                                              Namespaces.SmevNameSpace(smevVersion));
				if (xmlOriginator != null)
				{
					this.Originator = new SmevMember(xmlOriginator, smevVersion);
				}

				XmlElement xmlService = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "Service",
				                                                           Namespaces.SmevNameSpace(smevVersion));
				if (xmlService != null)
				{
					this.Service = new SmevService(xmlService, smevVersion);
				}

				XmlElement xmlServiceName = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "ServiceName",
				                                                               Namespaces.SmevNameSpace(smevVersion));
				if (xmlServiceName != null)
				{
					// Unlike most fields further down, this one is assigned whenever the element
					// exists, so an empty ServiceName element gives an empty string rather than
					// null.
					this.ServiceName = xmlServiceName.InnerText;
				}

				XmlElement xmlTypeCode = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "TypeCode",
				                                                            Namespaces.SmevNameSpace(smevVersion));
				if (xmlTypeCode != null)
				{
					// The match is exact and case-sensitive with no default branch, so text such
					// as "gfnc" or an unknown code leaves TypeCode at its default value instead of
					// failing.
					switch (xmlTypeCode.InnerText)
					{
						case "GFNC":
							this.TypeCode = TypeCode.GFNC;
							break;
						case "GSRV":
							this.TypeCode = TypeCode.GSRV;
							break;
						case "OTHR":
							this.TypeCode = TypeCode.OTHR;
							break;
					}
				}

				XmlElement xmlStatus = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "Status",
				                                                          Namespaces.SmevNameSpace(smevVersion));
				if (xmlStatus != null)
				{
					// Same pattern as TypeCode: only these twelve exact strings are recognised,
					// and any other text keeps the previous Status value, which is the enum
					// default for a new object.
					switch (xmlStatus.InnerText)
					{
						case "ACCEPT":
							this.Status = Status.ACCEPT;
							break;
						case "CANCEL":
							this.Status = Status.CANCEL;
							break;
						case "FAILURE":
							this.Status = Status.FAILURE;
							break;
						case "INVALID":
							this.Status = Status.INVALID;
							break;
						case "NOTIFY":
							this.Status = Status.NOTIFY;
							break;
						case "PACKET":
							this.Status = Status.PACKET;
							break;
						case "PING":
							this.Status = Status.PING;
							break;
						case "PROCESS":
							this.Status = Status.PROCESS;
							break;
						case "REJECT":
							this.Status = Status.REJECT;
							break;
						case "REQUEST":
							this.Status = Status.REQUEST;
							break;
						case "RESULT":
							this.Status = Status.RESULT;
							break;
						case "STATE":
							this.Status = Status.STATE;
							break;
					}
				}

				XmlElement xmlDate = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "Date",
				                                                        Namespaces.SmevNameSpace(smevVersion));
				// Empty text is skipped, but any other text is parsed by Convert.ToDateTime with
				// the current culture and throws FormatException if it can't be read as a date,
				// which aborts the whole constructor.
				if (xmlDate != null && !string.IsNullOrEmpty(xmlDate.InnerText))
				{
					this.Date = System.Convert.ToDateTime(xmlDate.InnerText);
				}

				XmlElement xmlRequestIdRef = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "RequestIdRef",
				                                                                Namespaces.SmevNameSpace(smevVersion));
				if (xmlRequestIdRef != null && !string.IsNullOrEmpty(xmlRequestIdRef.InnerText))
				{
					// The Guid constructor throws FormatException on text that is not a valid
					// GUID; a missing or empty element leaves the field at Guid.Empty, which
					// GetXml treats as "not set".
					this.RequestIdRef = new System.Guid(xmlRequestIdRef.InnerText);
				}

				XmlElement xmlOriginRequestIdRef = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "OriginRequestIdRef",
				                                                                      Namespaces.SmevNameSpace(smevVersion));
				if (xmlOriginRequestIdRef != null && !string.IsNullOrEmpty(xmlOriginRequestIdRef.InnerText))
				{
					this.OriginRequestIdRef = new System.Guid(xmlOriginRequestIdRef.InnerText);
				}

				XmlElement xmlServiceCode = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "ServiceCode",
				                                                               Namespaces.SmevNameSpace(smevVersion));
				// The remaining string fields keep null unless the element has non-empty text, so
				// an empty element and a missing one are read the same way.
				if (xmlServiceCode != null && !string.IsNullOrEmpty(xmlServiceCode.InnerText))
				{
					this.ServiceCode = xmlServiceCode.InnerText;
				}

				XmlElement xmlCaseNumber = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "CaseNumber",
				                                                              Namespaces.SmevNameSpace(smevVersion));
				if (xmlCaseNumber != null && !string.IsNullOrEmpty(xmlCaseNumber.InnerText))
				{
					this.CaseNumber = xmlCaseNumber.InnerText;
				}

				XmlElement xmlExchangeType = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "ExchangeType",
				                                                                Namespaces.SmevNameSpace(smevVersion));
				if (xmlExchangeType != null && !string.IsNullOrEmpty(xmlExchangeType.InnerText))
				{
					// The input carries the exchange type as a digit; for example "3" becomes
					// OIV_OIV. Any text other than "0" to "6" leaves the default value. GetXml
					// writes the same digits back, so a value read here is written out unchanged.
					switch (xmlExchangeType.InnerText)
					{
						case "0":
							this.ExchangeType = ExchangeType.UNKNOWN;
							break;
						case "1":
							this.ExchangeType = ExchangeType.PGU_OIV;
							break;
						case "2":
							this.ExchangeType = ExchangeType.OIV1_OIV2;
							break;
						case "3":
							this.ExchangeType = ExchangeType.OIV_OIV;
							break;
						case "4":
							this.ExchangeType = ExchangeType.IPSH;
							break;
						case "5":
							this.ExchangeType = ExchangeType.IPSH_FK;
							break;
						case "6":
							this.ExchangeType = ExchangeType.OIV_FK;
							break;
					}
				}

				XmlElement xmlTestMsg = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "TestMsg",
				                                                           Namespaces.SmevNameSpace(smevVersion));
				if (xmlTestMsg != null && !string.IsNullOrEmpty(xmlTestMsg.InnerText))
				{
					this.TestMsg = xmlTestMsg.InnerText;
				}

				XmlElement xmlOktmo = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "OKTMO",
				                                                         Namespaces.SmevNameSpace(smevVersion));
				if (xmlOktmo != null && !string.IsNullOrEmpty(xmlOktmo.InnerText))
				{
					this.Oktmo = xmlOktmo.InnerText;
				}

				XmlElement xmlSubMessages = Allabex.SMU.Utils.Utils.XmlUtils.GetElementByTagName(xmlSmevMessage, "SubMessages",
				                                                               Namespaces.SmevNameSpace(smevVersion));
				if (xmlSubMessages != null)
				{
					// GetElementsByTagName searches every descendant, not only direct children, so
					// SubMessage elements nested deeper inside SubMessages are counted and parsed
					// too.
					XmlNodeList xmlSubMessageList = xmlSubMessages.GetElementsByTagName("SubMessage",
					                                                                    Namespaces.SmevNameSpace(smevVersion));
					// The array is sized to the match count before filling, so a SubMessages
					// element with no SubMessage inside gives an empty array rather than null. Its
					// runtime type is SmevSubMessage[], so by array covariance any other
					// SmevSubMessageBase subtype stored into it later throws
					// ArrayTypeMismatchException.
					this.SubMessages = new SmevSubMessage[xmlSubMessageList.Count];

					int i = 0;
					// The counter i runs alongside the foreach so each parsed item lands at the
					// index matching its document order; the list holds only elements, so the cast
					// to XmlElement holds.
					foreach (XmlElement xmlSubMessage in xmlSubMessageList)
					{
						this.SubMessages[i] = new SmevSubMessage(xmlSubMessage, smevVersion);
						i++;
					}
				}
			}
		}

		/// <summary>
		/// Starts from the document produced by the base class and appends header children to its
		/// root in the fixed order of the statements below; it assumes that root exists.
		/// </summary>
		public override XmlDocument GetXml()
		{
			XmlDocument xmlSmevMessage = base.GetXml();
			if (this.Sender != null)
			{
				// Each member is serialised to its own document and only the inner XML of that
				// root is copied into a new element named here. The child root's own name and
				// attributes are therefore not carried over; only its children are.
				XmlDocument xmlSender = this.Sender.GetXml();
				if (xmlSender.DocumentElement != null)
				{
					Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(
					                               xmlSmevMessage.DocumentElement,
					                               "",
					                               "Sender",
					                               Namespaces.SmevNameSpace(this.SmevVersion)
							).InnerXml = xmlSender.DocumentElement.InnerXml;
				}
			}

			if (this.Recipient != null)
			{
				XmlDocument xmlRecipient = this.Recipient.GetXml();
				if (xmlRecipient.DocumentElement != null)
				{
					Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(
					                               xmlSmevMessage.DocumentElement,
					                               "",
					                               "Recipient",
					                               Namespaces.SmevNameSpace(this.SmevVersion)
							).InnerXml = xmlRecipient.DocumentElement.InnerXml;
				}
			}

			if (this.Originator != null)
			{
				XmlDocument xmlOriginator = this.Originator.GetXml();
				if (xmlOriginator.DocumentElement != null)
				{
					Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(
					                               xmlSmevMessage.DocumentElement,
					                               "",
					                               "Originator",
					                               Namespaces.SmevNameSpace(this.SmevVersion)
							).InnerXml = xmlOriginator.DocumentElement.InnerXml;
				}
			}

			if (this.Service != null)
			{
				XmlDocument xmlService = this.Service.GetXml();
				// Service has an extra guard: besides a missing root, a root with empty inner XML
				// is also skipped, so a Service object with nothing to write adds no empty Service
				// element.
				if (xmlService.DocumentElement != null && !(Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(xmlService.DocumentElement.InnerXml)))
				{
					Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(
					                               xmlSmevMessage.DocumentElement,
					                               "",
					                               "Service",
					                               Namespaces.SmevNameSpace(this.SmevVersion)
							).InnerXml = xmlService.DocumentElement.InnerXml;
				}
			}

			// ServiceName is written only when non-empty, so the empty string the constructor can
			// assign is dropped on output.
			if (!Allabex.Core.Utils.Utils.IsNullOrEmpty(this.ServiceName))
			{
				Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "ServiceName",
				                               Namespaces.SmevNameSpace(this.SmevVersion), this.ServiceName);
			}

			// TypeCode, Status and Date are always written. The enum names come from ToString, for
			// example Status.PING becomes "PING", which matches the strings the constructor
			// recognises.
			Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "TypeCode",
			                               Namespaces.SmevNameSpace(this.SmevVersion), this.TypeCode.ToString());
			Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "Status",
			                               Namespaces.SmevNameSpace(this.SmevVersion), this.Status.ToString());
			// The "s" format gives the sortable pattern yyyy-MM-ddTHH:mm:ss with no fraction or
			// offset; a Date that was never set is written as the DateTime default rather than
			// left out.
			Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "Date", Namespaces.SmevNameSpace(this.SmevVersion),
			                               this.Date.ToString("s"));

			// Turns the enum back into the digit codes the constructor reads; a value outside
			// these seven cases writes no ExchangeType element at all.
			switch (this.ExchangeType)
			{
				case ExchangeType.UNKNOWN:
					Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "ExchangeType",
					                               Namespaces.SmevNameSpace(this.SmevVersion), "0");
					break;
				case ExchangeType.PGU_OIV:
					Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "ExchangeType",
					                               Namespaces.SmevNameSpace(this.SmevVersion), "1");
					break;
				case ExchangeType.OIV1_OIV2:
					Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "ExchangeType",
					                               Namespaces.SmevNameSpace(this.SmevVersion), "2");
					break;
				case ExchangeType.OIV_OIV:
					Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "ExchangeType",
					                               Namespaces.SmevNameSpace(this.SmevVersion), "3");
					break;
				case ExchangeType.IPSH:
					Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "ExchangeType",
					                               Namespaces.SmevNameSpace(this.SmevVersion), "4");
					break;
				case ExchangeType.IPSH_FK:
					Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "ExchangeType",
					                               Namespaces.SmevNameSpace(this.SmevVersion), "5");
					break;
				case ExchangeType.OIV_FK:
					Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "ExchangeType",
					                               Namespaces.SmevNameSpace(this.SmevVersion), "6");
					break;
			}

			// Guid.Empty means "not set" here, matching what the constructor leaves when the
			// element is missing. Otherwise the default ToString format is written, which the Guid
			// constructor accepts on the next read.
			if (this.RequestIdRef != System.Guid.Empty)
			{
				Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "RequestIdRef",
				                               Namespaces.SmevNameSpace(this.SmevVersion), this.RequestIdRef.ToString());
			}

			if (this.OriginRequestIdRef != System.Guid.Empty)
			{
				Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "OriginRequestIdRef",
				                               Namespaces.SmevNameSpace(this.SmevVersion), this.OriginRequestIdRef.ToString());
			}

			// Each of the last string fields is written only when it has content, mirroring the
			// constructor, which leaves them null for missing or empty elements.
			if (!Allabex.Core.Utils.Utils.IsNullOrEmpty(this.ServiceCode))
			{
				Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "ServiceCode",
				                               Namespaces.SmevNameSpace(this.SmevVersion), this.ServiceCode);
			}

			if (!Allabex.Core.Utils.Utils.IsNullOrEmpty(this.CaseNumber))
			{
				Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "CaseNumber",
				                               Namespaces.SmevNameSpace(this.SmevVersion), this.CaseNumber);
			}

			if (!Allabex.Core.Utils.Utils.IsNullOrEmpty(this.TestMsg))
			{
				Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "TestMsg",
				                               Namespaces.SmevNameSpace(this.SmevVersion), this.TestMsg);
			}

			if (!Allabex.Core.Utils.Utils.IsNullOrEmpty(this.Oktmo))
			{
				Allabex.SMU.Utils.Utils.XmlUtils.AddChildElement(xmlSmevMessage.DocumentElement, "", "OKTMO",
				                               Namespaces.SmevNameSpace(this.SmevVersion), this.Oktmo);
			}

			// The returned document is the base document with these elements appended; SubMessages
			// are not written by this method.
			return xmlSmevMessage;
		}
	}
}
