/*
 * Runs a SOAP endpoint that answers dictionary requests by editing the incoming document in place
 * and sending it back as the reply. ProcessMessage buffers the WCF message into an XmlDocument and
 * hands it to ProcessXml. ProcessXml dispatches on the body's operation element; only
 * GetDictRequest is handled here. It then rewrites the message block's Date, RequestIdRef and
 * OriginRequestIdRef. ProcessMessage then clears the SOAP header and signs it with the certificate
 * loaded in the constructor. Subclasses supply the SMEV namespace, WSDL text, response element and
 * dictionary parameters; GetFile and the metadata Get serve WSDL/XSD with addresses rebased to the
 * request URL.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Channels;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.Security;
using Allabex.Core.Utils;
using Allabex.Smev.DomainObjects.Adapters;
using Allabex.Smev.DomainObjects.Data;
using Allabex.Smev.Exceptions;
using Allabex.Smev.Utils;
using Allabex.Smev.Utils.Utils;
using Allabex.Webservice.Lib;
using log4net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Data;
using Allabex.Smev.Data;
using Allabex.Smev.DomainObjects.Result;
using CoreUtils = Allabex.Core.Utils.Utils;

namespace Allabex.Smev
{
	/// <summary>
	/// With ValidateMustUnderstand off, WCF does not reject requests whose headers are marked
	/// mustUnderstand; ProcessHeader later deletes those headers itself.
	/// </summary>
	[ServiceBehavior(ValidateMustUnderstand = false)]
	public class SmevService : IMetadataExchange
	{
		#region Constants

	    /// <summary>
	    /// SOAP 1.1 envelope namespace, used to find the Header and Body elements.
	    /// </summary>
	    public const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

		public const string WsuNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
		public const string PrefixWsuNamespace = "wsu";

		/// <summary>
		/// Namespace of the dictionary elements read and written here: Code, ServiceCode,
		/// ErrorCode, DictList and their children.
		/// </summary>
		private const string ImplNamespace = "http://impl.allabex.ru";
		private const string PrefixImplNamespace = "impl";

		#endregion

		#region Constructor
		
		/// <summary>
		/// The logger is created first so that every later failure in the constructor can be
		/// logged. Reading Connection loads the connection strings lazily and throws if either is
		/// missing. The certificate is read last.
		/// </summary>
		public SmevService()
		{
			PrefixSmevNameSpace = "";
			SmevNameSpace = "";

			//Инициализируем логгер
			Logger = LogManager.GetLogger("MainLogger");
			if (Logger == null)
			{
				throw new Exception("Не удалось проинициализировать Logger");
			}

			// This is the first access to Connection, so a missing MsuConnectionString or
			// AppServiceUrl stops construction here.
			ApplicationContext.Current = new DesktopApplicationContext
			{
				ConnectionSettings = Connection.Settings
			};

            //Инициализируем настройки платформы
            CustomSettings<SystemSettings, PlatformConfigSection>.Create();
            // The platform settings are created first and then filled with the same server,
            // database and credentials as the connection.
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server = Connection.Settings.Server;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataBase = Connection.Settings.DataBase;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserName = Connection.Settings.UserName;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.Password = Connection.Settings.Password;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.AppServer = Connection.ApplicationServiceUrl;

			//Получаем настройку сертификат подписи
			if (!ObjectUtils.Contains(ConfigurationManager.AppSettings.AllKeys, "Certificate"))
			{
				var ex = new Exception("Не удалось считать настройку \"Certificate\"");
				Logger.Error(ex.Message, ex);
				throw ex;
			}

			var signCertificate = ConfigurationManager.AppSettings["Certificate"];
			if (!CoreUtils.IsNullOrEmpty(signCertificate))
			{
				//Инициализируем сертификат подписи
				try
				{
					// The provider is disposed right after the lookup; only the returned
					// certificate is kept.
					using (var cryptoProvider = CryptoProvider.Resolve(new CryptoSettings()))
					{
						bool signFound;
						Certificate = cryptoProvider.GetCertificate(signCertificate, out signFound);
					}
				}
				catch (Exception ex)
				{
					var exception = new Exception("Не удалось считать сертификат подписи сервиса", ex);
					Logger.Error(exception.Message, exception);
					throw exception;
				}
			}
		}

		/// <summary>
		/// Builds the Connection on first access from two entries in the connectionStrings section
		/// and caches it in m_connection. Each missing entry, and any constructor failure, is
		/// logged and rethrown as a plain Exception.
		/// </summary>
		protected Connection Connection
		{
			get
			{
				if (m_connection == null)
				{
					if (!ConfigurationManager.ConnectionStrings.Cast<ConnectionStringSettings>().Any(settings => settings.Name == "MsuConnectionString"))
					{
						var exception = new Exception("Не удалось считать настройку \"MsuConnectionString\"");
						Logger.Error(exception.Message, exception);
						throw exception;
					}

                    // AppServiceUrl is read from the connectionStrings section, not from
                    // appSettings.
                    if (!ConfigurationManager.ConnectionStrings.Cast<ConnectionStringSettings>().Any(settings => settings.Name == "AppServiceUrl"))
                    {
                        var exception = new Exception("Не удалось считать настройку \"AppServiceUrl\"");
                        Logger.Error(exception.Message, exception);
                        throw exception;
                    }
					try
					{
						//Считываем строку подключения
						m_connection = new Connection(ConfigurationManager.ConnectionStrings["MsuConnectionString"].ConnectionString, ConfigurationManager.ConnectionStrings["AppServiceUrl"].ConnectionString);
					}
					catch (Exception ex)
					{
						var exception = new Exception("Не удалось загрузить строку соединения с БД", ex);
						Logger.Error(exception.Message, exception);
						throw exception;
					}
				}
				return m_connection;
			}
		}

		#endregion // Constructor

		#region Public Service Methods

		/// <summary>
		/// Errors from request processing are caught inside and written into the reply by
		/// ProcessExceptionToXml, so that reply is still returned with a signed header. Failures in
		/// parsing, header handling or signing fall through to the outer catch, which returns a
		/// fault message built from the exception.
		/// </summary>
		public Message ProcessMessage(Message msg)
		{
			try
			{
				Logger.Info("Обработка сообщения ...");

				// A WCF Message can be read only once, so a buffered copy is made, with no size
				// limit, and the XML is taken from a message created from it.
				var localizedMessage = msg.CreateBufferedCopy(Int32.MaxValue);

				var stream = new MemoryStream();

				var xmlSettings = new XmlWriterSettings { Encoding = System.Text.Encoding.UTF8 };
				var writer = XmlWriter.Create(stream, xmlSettings);
				Message copy = localizedMessage.CreateMessage();
				copy.WriteMessage(writer);
				writer.Flush();

				stream.Flush();
				// The writer leaves the stream positioned at its end, so it is rewound before the
				// document is loaded.
				stream.Seek(0, SeekOrigin.Begin);

				// A null resolver keeps Load from fetching any external DTD or entity that the
				// incoming document refers to.
				var xmlDocument = new XmlDocument { XmlResolver = null };
				xmlDocument.Load(stream);

				Logger.Info(string.Format("Входное сообщение: \n {0}", xmlDocument.InnerXml));

				//Обработка запроса
				try
				{
					ValidateSoapMessage(xmlDocument);
					ProcessXml(xmlDocument);
				}
				catch (Exception ex)
				{
					Logger.Error("Ошибка", ex);
					ProcessExceptionToXml(xmlDocument, ex);
				}

				//Обработка заголовка сообщения
				ProcessHeader(xmlDocument);

				//Подписываем заголовок ответа
				SoapHeaderUtils.SignXmlSoapHeader(xmlDocument, Certificate, SmevNameSpace);

				Logger.Info(string.Format("Выходное сообщение: \n {0}", xmlDocument.InnerXml));

				// The reply is built from the edited request document, with 100000 as the maximum
				// header size and the caller's message version.
				return Message.CreateMessage(new XmlNodeReader(xmlDocument), 100000, msg.Version);
			}
			catch (Exception ex)
			{
				Logger.Error("Ошибка", ex);
				return Message.CreateMessage(msg.Version, "500", ex);
			}
			finally
			{
				Logger.Info("Завершение обработки сообщения");
			}
		}

		/// <summary>
		/// A SOAP Header must be present or a RequestStructureException is thrown. All of its
		/// children are removed, so none of the request's header entries remain before
		/// ProcessMessage signs it.
		/// </summary>
		public virtual void ProcessHeader(XmlDocument xmlDocument)
		{
			Logger.Info("Обработка заголовка сообщения");

			//Получаем Soap Header
			var header = xmlDocument.GetElementByTagName("Header", SoapNamespace);
			if (header == null)
			{
				//Если заголовок не определен
				throw new RequestStructureException(new Exception("Отсуствует заголовок Soap сообщения."));
			}

			//Удаляем все дочерние элементы заголовка
			XmlUtils.DeleteChildElements(header);
		}

		private void ValidateSoapMessage(XmlDocument xmlDocument)
		{
			Logger.Info("Проверка структуры Soap сообщщения");
		}

		/// <summary>
		/// Base hooks return null and an empty string; subclasses override them.
		/// </summary>
		public virtual string[] GetSoapSchemas()
		{
			return null;
		}

		public virtual string GetWdsl()
		{
			return string.Empty;
		}

		#endregion // Service Methods

		#region Get Message

		public XElement GetFile(string fileName)
		{
			var context = OperationContext.Current;
			// The base address is the request URL with the file name removed; for example,
			// ".../svc/types.xsd" with fileName "types.xsd" gives ".../svc/". Replace removes
			// every occurrence of the name.
			var baseUri = context.IncomingMessageProperties.Via.OriginalString.Replace(fileName, "");
			Logger.Info(string.Format("Запрос файла {0}.", fileName));

			var fileExtension = Path.GetExtension(fileName);
			// Only ".wsdl" and ".xsd" are served. The comparison is case-sensitive, so ".XSD" also
			// returns null.
			if (!(fileExtension == ".wsdl" || fileExtension == ".xsd"))
			{
				return null;
			}
			var baseDirectory = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
			// The trailing separator makes the prefix check below reject sibling folders whose
			// names merely start with the base folder's name.
			if (!baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				baseDirectory += Path.DirectorySeparatorChar;
			}
			// GetFullPath resolves ".." segments, so a name that climbs out of the application
			// folder fails the StartsWith check and returns null.
			var localWsdlPath = Path.GetFullPath(Path.Combine(baseDirectory, fileName));
			if (!localWsdlPath.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
			{
				return null;
			}
			if (File.Exists(localWsdlPath))
			{
				var wsdl = new XmlDocument();
				wsdl.Load(localWsdlPath);
				var nodeList = wsdl.GetElementsByTagName("import", "http://www.w3.org/2001/XMLSchema");
				foreach (XmlElement node in nodeList)
				{
					// Each xs:import points at the base address plus the last path segment of its
					// old location; for example, "schemas/common.xsd" becomes baseUri +
					// "common.xsd".
					node.SetAttribute("schemaLocation", string.Format("{0}{1}", baseUri, node.GetAttribute("schemaLocation").Split('/').LastOrDefault()));
				}
				var wsdlAddress = wsdl.GetElementByTagName("address", "http://schemas.xmlsoap.org/wsdl/soap/");
				if (wsdlAddress != null)
				{
					// The SOAP address is set to the base address minus its final five characters.
					wsdlAddress.SetAttribute("location", baseUri.Substring(0, baseUri.Length - 5));
				}

				XDocument wsdlResult;
				// MoveToContent skips the declaration and leading whitespace, so XDocument.Load
				// starts at the root element that is returned.
				using (var reader = new XmlNodeReader(wsdl))
				{
					reader.MoveToContent();
					wsdlResult = XDocument.Load(reader);
				}

				return wsdlResult.Root;
			}
			return null;
		}

		#endregion // Get Message

		#region XML

		/// <summary>
		/// Первоначальная обработка XML запроса
		/// </summary>
		/// <param name="xmlDocument"></param>
		private void ProcessXml(XmlDocument xmlDocument)
		{
			// The finally block makes the Message block get updated even when dispatch throws. An
			// exception thrown inside finally replaces the original one.
			try
			{
				//Проверяем структуру запроса
				XmlElement body = xmlDocument.GetElementByTagName("Body", SoapNamespace);
				if (body == null || body.ChildNodes.Count != 1)
				{
					//Если структура SOAP запроса не корректна, то обрабатывать его не можем
					throw new RequestStructureException(new Exception("Отсуствует тело SOAP запроса."));
				}

				//Определяем, что за запрос пришел
				ProcessMessageDataXmlBlock(xmlDocument);
			}
			finally
			{
				//Обрабатываем данные о сообщении
				ProcessMessageXmlBlock(xmlDocument);
			}
		}

		/// <summary>
		/// Обработка блока СМЭВ
		/// </summary>
		/// <param name="xmlDocument"></param>
		private void ProcessMessageXmlBlock(XmlDocument xmlDocument)
		{
			// When SmevNameSpace is empty, Message and Date are looked up without a namespace
			// argument; otherwise only within that namespace.
			var message = CoreUtils.IsNullOrEmpty(SmevNameSpace) ? 
				xmlDocument.GetElementByTagName("Message") : 
				xmlDocument.GetElementByTagName("Message", SmevNameSpace);
			if (message == null)
			{
				throw new RequestStructureException(new Exception("Отсутствует блок Message."));
			}

			var date = CoreUtils.IsNullOrEmpty(SmevNameSpace) ?
				xmlDocument.GetElementByTagName("Date") :
				xmlDocument.GetElementByTagName("Date", SmevNameSpace);
			if (date == null)
			{
				throw new RequestStructureException(new Exception("Отсутсвует тег Message/Date."));
			}
			// Date is overwritten with the current local time in the sortable "s" format
			// (yyyy-MM-ddTHH:mm:ss).
			date.InnerText = DateTime.Now.ToString("s");

			// MessageId
			if (CoreUtils.IsNullOrEmpty(MessageId))
			{
				MessageId = Guid.NewGuid().ToString();
			}

			string replyTo;
			// If the SMEV Header carries a MessageId, the reply refers to it; otherwise the
			// reference falls back to this reply's own MessageId.
			var header = xmlDocument.GetElementByTagName("Header", SmevNameSpace);
			if (header != null)
			{
				var replyToElement = header.GetElementByTagName("MessageId", SmevNameSpace);
				replyTo = replyToElement != null ? replyToElement.InnerText : MessageId;
			}
			else
			{
				replyTo = MessageId;
			}

			// ExchangeType
			var exchangeType = message.GetElementByTagName("ExchangeType", SmevNameSpace);
			if (exchangeType == null)
			{
				throw new RequestStructureException(new Exception("Отсутсвует тег Message/ExchangeType."));
			}

			// An existing RequestIdRef is reused; otherwise one is inserted after ExchangeType
			// with the same prefix and namespace. Either way its text becomes replyTo.
			XmlElement requestIdRef = message.GetElementByTagName("RequestIdRef", SmevNameSpace)
				?? exchangeType.InsertElementAfter(
					exchangeType.Prefix,
					"RequestIdRef",
					exchangeType.NamespaceURI);
			requestIdRef.InnerText = replyTo;

			// OriginRequestIdRef is added only when absent, with replyTo as its value; an existing
			// one keeps its value.
			var originalRequestIdRef = message.GetElementByTagName("OriginRequestIdRef", SmevNameSpace);
			if (originalRequestIdRef == null)
			{
				requestIdRef.InsertElementAfter(
					requestIdRef.Prefix,
					"OriginRequestIdRef",
					requestIdRef.NamespaceURI,
					replyTo);
			}

			MessageId = "";
		}

		/// <summary>
		/// Parses and compiles the schema text and returns a wrapper for the first global element
		/// in the schema's element table. Null input returns null. A schema that does not compile,
		/// or one that has no global element, raises XsdStructureException.
		/// </summary>
		protected XsdSchema PrepareXsdSchema(string xml)
		{
			if (xml == null) return null;
			var xsdSchema = XmlSchema.Read(new StringReader(xml), null);
			var schemaSet = new XmlSchemaSet();
			schemaSet.Add(xsdSchema);
			schemaSet.Compile();

			var schemas = new List<XsdSchema>();
			if (xsdSchema.IsCompiled)
			{
				foreach (XmlSchemaElement element in xsdSchema.Elements.Values)
				{
					schemas.Add(new XsdSchema(element));
				}
			}
			else
			{
				throw new XsdStructureException();
			}
			XsdSchema rootSchema = schemas.FirstOrDefault();
			if (rootSchema == null)
			{
				throw new XsdStructureException();
			}
			return rootSchema;
		}

		protected IEnumerable<XmlElement> GetDataBlock(XmlDocument xmlDocument)
		{
			// Exactly one AppData element is required; none or several raise
			// RequestStructureException.
			XmlNodeList appDataNodeList = CoreUtils.IsNullOrEmpty(SmevNameSpace) ?
				xmlDocument.GetElementsByTagName("AppData") :
				xmlDocument.GetElementsByTagName("AppData", SmevNameSpace);
			if (appDataNodeList.Count != 1)
			{
				throw new RequestStructureException();
			}
			XmlElement appDataNode = appDataNodeList[0] as XmlElement;
			if (appDataNode == null)
			{
				throw new RequestStructureException();
			}
			// Non-element children, such as whitespace or a comment inside AppData, are skipped.
			return appDataNode.ChildNodes.OfType<XmlElement>();
		}

		/// <summary>
		/// Подготавливает блок для результата
		/// </summary>
		/// <param name="xmlDocument"></param>
		/// <returns></returns>
		protected XmlElement PrepareResultElement(XmlDocument xmlDocument)
		{
			// Moves the request's content into the response element supplied by
			// GetResponseElement. Every element child is copied except those whose local name
			// contains "MessageData", then fresh MessageData/AppData elements are added. The
			// AppData element is returned for the caller to fill.
			XmlElement bodyElement = xmlDocument.GetElementByTagName("Body", SoapNamespace);
			if (bodyElement == null || bodyElement.ChildNodes.Count != 1)
			{
				throw new RequestStructureException();
			}

			var requestElement = bodyElement.ChildNodes[0];

			try
			{
				XmlElement responseElement = GetResponseElement(bodyElement, requestElement as XmlElement);
				foreach (XmlElement child in requestElement.ChildNodes.OfType<XmlElement>())
				{
					if (!child.LocalName.Contains("MessageData"))
					{
						responseElement.AppendChild(child.CloneNode(true));
					}
				}
				XmlElement appData = responseElement
					.AddChildElement(PrefixSmevNameSpace, "MessageData", SmevNameSpace)
					.AddChildElement(PrefixSmevNameSpace, "AppData", SmevNameSpace);
				return appData;
			}
			finally
			{
				// The request element is deleted by name even when building the response fails, so
				// the request content does not stay in the reply.
				xmlDocument.DeleteNodeByTagName(requestElement.Name);
			}
		}

		public virtual void ProcessMessageDataXmlBlock(XmlDocument xmlDocument)
		{
			//Проверяем структуру запроса
			XmlElement body = xmlDocument.GetElementByTagName("Body", SoapNamespace);
			if (body == null || body.ChildNodes.Count != 1)
			{
				//Если структура SOAP запроса не корректна, то обрабатывать его не можем
				throw new Exception("Отсуствует тело SOAP запроса.");
			}
			// Dispatch is by the local name of the body's single child. Any other name leaves the
			// body untouched, and the Message block is still processed.
			switch (body.ChildNodes[0].LocalName)
			{
				case "GetDictRequest":
					ProcessGetDict(xmlDocument);
					break;
			}
		}

		#endregion // XML

		#region Обработка запроса GetDictRequest

		/// <summary>
		/// Code is required and taken from the impl namespace. OKTMO is optional and ServiceCode
		/// overrides the default property. The adapter runs through DomainProxy, and any exception
		/// it reports is rethrown. Success writes ErrorCode 0 with a DictList; any failure writes
		/// ErrorCode 1 with the message. The finally block copies RESULT or INVALID into the Status
		/// element if one exists.
		/// </summary>
		public void ProcessGetDict(XmlDocument xmlDocument)
		{
			string status = "";

			try
			{
				//Получаем код справочника
				var code = xmlDocument.GetElementByTagName("Code", ImplNamespace);
				if (code == null || CoreUtils.IsNullOrEmpty(code.InnerText))
				{
					throw new Exception("Не определен код справочника");
				}

				//Получаем код ОКТМО
				var oktmoCode = "";
				var oktmoNode = xmlDocument.GetElementByTagName("OKTMO", SmevNameSpace);
				if (oktmoNode != null && !CoreUtils.IsNullOrEmpty(oktmoNode.InnerText))
				{
					oktmoCode = oktmoNode.InnerText;
				}

				//Получаем код сервиса
				var serviceCode = ServiceCode;
				var serviceCodeNode = xmlDocument.GetElementByTagName("ServiceCode", ImplNamespace);
				if (serviceCodeNode != null && !CoreUtils.IsNullOrEmpty(serviceCodeNode.InnerText))
				{
					serviceCode = serviceCodeNode.InnerText;
				}

				//Получаем справочник
				var dictionaryResult = DomainProxy<DataResult>.ExecuteCommand(
					m_dictionaryAdapter.GetDict, 
					Connection.GetCommandArguments(serviceCode, code.InnerText, oktmoCode, GetDictParams(xmlDocument, code.InnerText, serviceCode)));
				if (dictionaryResult.Exception != null)
				{
					throw dictionaryResult.Exception;
				}

				var appData = PrepareResultElement(xmlDocument);
				appData.AddChildElement(PrefixImplNamespace, "ErrorCode", ImplNamespace, "0");
				var dictList = appData.AddChildElement(PrefixImplNamespace, "DictList", ImplNamespace);
				// Rows are listed only when the result has exactly one table; otherwise an empty
				// DictList is still returned with ErrorCode 0.
				if (dictionaryResult.Data != null && dictionaryResult.Data.Tables.Count == 1)
				{
					var data = dictionaryResult.Data.Tables[0];
					var index = 1;
					foreach (DataRow row in data.Rows)
					{
						var dict = dictList.AddChildElement(PrefixImplNamespace, "Dict", ImplNamespace);
						// For OKTMO codes starting with "42", each Dict also gets empty FileName
						// and mimetype elements and a data element whose id is the running index.
						if (oktmoCode.StartsWith("42"))
						{
							dict.AddChildElement(PrefixImplNamespace, "FileName", ImplNamespace);
							dict.AddChildElement(PrefixImplNamespace, "data", ImplNamespace).SetAttribute("id", index.ToString());
							dict.AddChildElement(PrefixImplNamespace, "mimetype", ImplNamespace);
						}
						// Every row needs a LINK column; DataRow throws ArgumentException
						// otherwise, which the catch turns into an INVALID reply.
						dict.AddChildElement(PrefixImplNamespace, "KeyValue", ImplNamespace, row["LINK"].ToString());

						// A single-column table yields only KeyValue. Otherwise every column
						// except LINK, CHECKED, UPD and DEL (case-insensitive) becomes a Value;
						// columns LINK, NAME and Upd give one Value with column="NAME".
						if (data.Columns.Count != 1)
						{
							var values = dict.AddChildElement(PrefixImplNamespace, "Values", ImplNamespace);
							foreach (DataColumn column in data.Columns.Cast<DataColumn>().Where(column => !column.ColumnName.ToUpper().InList("LINK", "CHECKED", "UPD", "DEL")))
							{
								var value = values.AddChildElement(PrefixImplNamespace, "Value", ImplNamespace, row[column.ColumnName].ToString());
								value.SetAttribute("column", column.ColumnName);
							}
							index++;
						}
					}
				}
				status = "RESULT";
			}
			catch (Exception ex)
			{
				// PrepareResultElement runs again here; if it throws as well, that exception
				// leaves the method after Status is written.
				var appData = PrepareResultElement(xmlDocument);
				appData.AddChildElement(PrefixImplNamespace, "ErrorCode", ImplNamespace, "1");
				appData.AddChildElement(PrefixSmevNameSpace, "Description", ImplNamespace, ex.Message);
				status = "INVALID";
			}
			finally
			{
				var xmlStatus = xmlDocument.GetElementByTagName("Status", SmevNameSpace);
				if (xmlStatus != null)
				{
					xmlStatus.InnerText = status;
				}
			}
		}

		/// <summary>
		/// Extra parameters for the dictionary command; the base passes null.
		/// </summary>
		public virtual SerializableStringDictionary GetDictParams(XmlDocument xmlDocument, string dictCode, string serviceCode)
		{
			return null;
		}

		/// <summary>
		/// The base handler only removes the first AppDocument in the SMEV namespace, if there is
		/// one; the rest of the document stays as it was.
		/// </summary>
		public virtual void ProcessExceptionToXml(XmlDocument xmlDocument, Exception exception)
		{
			XmlElement appDocument = xmlDocument.GetElementByTagName("AppDocument", SmevNameSpace);
			if (appDocument != null && appDocument.ParentNode != null)
			{
				appDocument.ParentNode.RemoveChild(appDocument);
			}
		}

		#endregion Обработка запроса GetDictRequest

		#region Экспозиция WDSL

		#region Properties

		/// <summary>
		/// Null when the Certificate setting is empty.
		/// </summary>
		protected readonly X509Certificate2 Certificate;

		public virtual string ServiceCode
		{
			get { return "SMEV_SERVICE"; }
		}

		public string MessageId;

		/// <summary>
		/// Both start empty and are set by subclasses. An empty SmevNameSpace makes the Message,
		/// Date and AppData lookups ignore namespaces.
		/// </summary>
		public string PrefixSmevNameSpace;

		public string SmevNameSpace;

		/// <summary>
		/// Raw WSDL text for Get and EndGet; it must be valid XML before either is called.
		/// </summary>
		public string Wsdl;

		#endregion Properties

		#region Private Members

		private readonly DictionaryAdapter m_dictionaryAdapter = new DictionaryAdapter();

		public ILog Logger;
		private Connection m_connection;

		#endregion // Private Members

		#region Service Methods

		/// <summary>
		/// PrepareResultElement depends on this, so a subclass handling GetDictRequest must
		/// override it.
		/// </summary>
		public virtual XmlElement GetResponseElement(XmlElement bodyElement, XmlElement requestElement)
		{
			throw new NotSupportedException();
		}

		#endregion Service Methods

		#region MetaData Service Implementation

		public Message Get(Message request)
		{
			OperationContext opctx = OperationContext.Current;
			string address = opctx.IncomingMessageProperties.Via.OriginalString;
			string lastParam = address.Split('/').LastOrDefault() ?? "";
			string baseUri = lastParam.Length == 0 ? address : opctx.IncomingMessageProperties.Via.OriginalString.Replace(lastParam, "");

			var wsdl = new XmlDocument();
			wsdl.LoadXml(Wsdl);
			var nodeList = wsdl.GetElementsByTagName("import", "http://www.w3.org/2001/XMLSchema");
			foreach (XmlElement node in nodeList)
			{
				node.SetAttribute("schemaLocation", string.Format("{0}{1}", baseUri, node.GetAttribute("schemaLocation").Split('/').LastOrDefault()));
			}
			var wsdlAddress = wsdl.GetElementByTagName("address", "http://schemas.xmlsoap.org/wsdl/soap/");
			if (wsdlAddress != null)
			{
				wsdlAddress.SetAttribute("location", baseUri.Substring(0, baseUri.Length - 5));
			}

			return Message.CreateMessage(
				request.Version,
				"http://schemas.xmlsoap.org/ws/2004/09/transfer/GetResponse",
				new XmlNodeReader(wsdl));
		}

		public IAsyncResult BeginGet(Message request, AsyncCallback callback, object state)
		{
			return null;
		}

		/// <summary>
		/// Returns the stored WSDL as-is, with MessageVersion.None and no rebasing of addresses.
		/// </summary>
		public Message EndGet(IAsyncResult result)
		{
			return Message.CreateMessage(
				MessageVersion.None, 
				"http://schemas.xmlsoap.org/ws/2004/09/transfer/GetResponse", 
				new XmlTextReader(new StringReader(Wsdl)));
		}

		#endregion MetaData Service Implementation

		#endregion
	}
}
