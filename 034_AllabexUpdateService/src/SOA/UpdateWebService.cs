using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Allabex.UpdateService.Configuration;
using Allabex.UpdateService.DOM;
using Allabex.WCF.UpdateService.Common.DTO;
using UpdateServiceInfo = Allabex.WCF.UpdateService.Common.DTO.UpdateServiceInfo;
using Version = Allabex.WCF.UpdateService.Common.DTO.Version;

namespace Allabex.UpdateService.SOA
{
	/// <summary>
	/// Веб-сервис управления системой записи версий.
	/// Реализует параметры привязки средствами .NET
	/// для обеспечения максимальной совместимости.
	/// <para>
	/// По умолчанию привязка веб-сервиса
	/// настроена на "Basic web service profile 1.1"
	/// и поддерживает минимальный набор функций.
	/// </para>
	/// </summary>
    [WebService(Namespace = "http://allabex.ru", Name = "UpdateService")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	[SoapDocumentService(System.Web.Services.Description.SoapBindingUse.Literal, SoapParameterStyle.Wrapped)]
    public sealed class UpdateWebService : WebService
    {
		/// <summary>
		/// Core component that every web method delegates to; the constructor makes sure it is
		/// never null.
		/// </summary>
		private UpdateService service;

		/// <summary>
		/// Создаёт веб-сервис записи версий.
		/// </summary>
		public UpdateWebService()
			: this(UpdateService.DefaultInstance)
		{
		}

		/// <summary>
		/// Создаёт веб-сервис с указанным основным компонентом.
		/// </summary>
		/// <param name="service">Основной компонент.</param>
		public UpdateWebService(UpdateService service)
		{
			// Checked here so that a missing component fails at construction. Otherwise every web
			// method would fail inside its catch block and return null.
			if (service == null)
				throw new ArgumentNullException("service");
			this.service = service;
		}

		/// <summary>
		/// Settings come from the core component. CreateSoapException reads DebugEnabled through
		/// it.
		/// </summary>
		private IConfigFileSettings Settings { get { return service.Settings; } }

		/// <summary>
		/// Посылает сообщение о установке соединения.
		/// </summary>
		/// <param name="clientInfo">Информация о клиенте.</param>
		/// <returns>Возвращает <c>true</c>.</returns>
		[SoapDocumentMethod(
            "http://allabex.ru/IServiceConnection/Connect")]
		[WebMethod(MessageName = "Connect")]
		public bool Connect(ClientInfo clientInfo)
		{
			// Always true. clientInfo is not read, so the call only confirms that the service
			// answers.
			return true;
		}

		/// <summary>
		/// Посылает оповещение о завершении работы с сервисом.
		/// </summary>
		[WebMethod(MessageName = "Disconnect")]
		[SoapDocumentMethod(
            "http://allabex.ru/IServiceConnection/Disconnect")]
		public void Disconnect()
		{
		}

		/// <summary>
		/// Получает информацию об указанном сервисе.
		/// </summary>
		[
			SoapDocumentMethod(
				"http://allabex.ru/IUpdateService/ServiceInfo"),
			WebMethod(MessageName = "ServiceInfo")
		]
		[return: XmlElement(IsNullable = true)]
		public UpdateServiceInfo ServiceInfo()
		{
			// Every method here catches all exceptions, logs them and returns null or nothing, so
			// the client gets an empty reply rather than a SOAP fault. IsNullable on the return
			// attributes lets that null be written as a nil element.
			try
			{
				return new UpdateServiceInfo()
				{
					ServiceName = "UpdateService",
					ServiceVersion = this.service.GetServiceVersion(),
				};
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}
		}

		/// <summary>
		/// Возвращает имена приложений, имеющихся в наличии на данный момент.
		/// </summary>
		/// <returns>
		/// Список имён приложений в наличии.
		/// При ошибке запроса возвращает null.
		/// </returns>
		[
			SoapDocumentMethod(
				"http://allabex.ru/IUpdateService/GetApplicationNames"),
			WebMethod(MessageName = "GetApplicationNames")
		]
		[return: XmlArray(IsNullable = true)]
		[return: XmlArrayItem(Namespace = "http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
		public List<string> GetApplicationNames()
		{
			// The item namespace above is the one the WCF DataContractSerializer uses for string
			// arrays. This lets clients built against the WCF contract read the reply.
			try
			{
				return service.GetAppNames();
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}
		}

        /// <summary>
        /// Возвращает список версий указанного приложения 
        /// в порядке убывания последовательности обновлений.
        /// </summary>
        /// <param name="appName">
        /// Имя приложения, для которого требуется получить список версий.
        /// </param>
        /// <returns>
        /// Список версий в порядке убывания последовательности обновлений.
        /// </returns>
		[
			SoapDocumentMethod(
				"http://allabex.ru/IUpdateService/GetAvailableUpdateVersions"),
			WebMethod(MessageName = "GetAvailableUpdateVersions")
		]
		[return: XmlArray(IsNullable = true)]
		[return: XmlArrayItem(Namespace = "http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public List<string> GetAvailableUpdateVersions(string appName)
        {
			try
			{
				return service.GetVersionNames(appName, orderByDescending: false);
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}
        }

        /// <summary>
        /// Получает файл истории изменений по имени приложения и версии вызывающего клиента.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия клиента.</param>
        /// <param name="search">Флаг поиска версии.</param>
        /// <returns>История изменений для указанной версии.</returns>
		[
			SoapDocumentMethod(
				"http://allabex.ru/IUpdateService/GetVersionHistory"),
			WebMethod(MessageName = "GetVersionHistory")
		]
		[return: XmlElement(IsNullable = true)]
        public VersionHistory GetVersionHistory(
            string appName, Version version, bool search)
        {
			try
			{
				// A null version fails in ToString. That failure is caught below, and the reply is
				// then null.
				return ObjectConverter.ToDTO(service.GetVersionHistory(appName, version.ToString()));
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}
        }

        /// <summary>
        /// Получает список файлов для скачивания по имени приложения и версии.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        /// <returns>Список файлов.</returns>
		[
			SoapDocumentMethod(
				"http://allabex.ru/IUpdateService/GetUpdateItems"),
			WebMethod(MessageName = "GetUpdateItems")
		]
		[return: XmlArray(IsNullable = true)]
		[return: XmlArrayItem(Namespace = "http://schemas.datacontract.org/2004/07/Allabex.WCF.UpdateService.Common")]
		public List<UpdateItemInfo> GetUpdateItems(string appName, Version version)
		{
			try
			{
				return service.GetFiles(appName, version.ToString(), calcChecksum: true)
					.Select((o) => ObjectConverter.ToDTO(o)).ToList();
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}
		}

		/// <summary>
		/// Оповещает о начале загрузки файлов, описанных в <paramref name="files"/> обновления
		/// <paramref name="version"/> приложения <paramref name="appName"/>.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Версия приложения.</param>
		/// <param name="files">Имена файлов обновления.</param>
		[
			SoapDocumentMethod(
				"http://allabex.ru/IUpdateService/UpdateDownloadingBegin"),
			WebMethod(MessageName = "UpdateDownloadingBegin")
		]
		public void UpdateDownloadingBegin(
			string appName, Version version, List<string> files)
		{
			try
			{
				// The lock is taken per application and version. A failure is only logged, so the
				// caller gets no sign that the lock was not taken.
				service.LockFiles(appName, version.ToString());
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
		}

		/// <summary>
		/// Оповещает о завершении загрузки файлов, описанных в <paramref name="files"/>
		/// обновления <paramref name="version"/> приложения <paramref name="appName"/>.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Версия приложения.</param>
		/// <param name="files">Имена файлов обновления.</param>
		[
			SoapDocumentMethod(
				"http://allabex.ru/IUpdateService/UpdateDownloadingEnd"),
			WebMethod(MessageName = "UpdateDownloadingEnd")
		]
		public void UpdateDownloadingEnd(string appName, Version version, List<string> files)
		{
			try
			{
				// Releases what UpdateDownloadingBegin locked for the same application and
				// version. Clients are expected to call it after each download.
				service.UnlockFiles(appName, version.ToString());
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
		}

        /// <summary>
        /// Получает файл обновления по имени приложения, версии и имени файла.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        /// <param name="fileName">Имя файла обновления.</param>
        /// <param name="zip">
        /// При значении <c>true</c> возвращаемый файл - архив,
        /// в котором имя запрашиваемого файла изменено на "{fileName}.distrib".
        /// Если файл с именем "{fileName}.distrib" не существует,
		/// производится попытка обработки файла <paramref name="fileName"/>.
		/// </param>
		/// <returns>Файл обновления.</returns>
		[
			SoapDocumentMethod(
				"http://allabex.ru/IUpdateService/GetUpdateFile"),
			WebMethod(MessageName = "GetUpdateFile")
		]
		[return: XmlElement(IsNullable = true)]
		public DownloadUpdateFileInfo GetUpdateFile(string appName, Version version, string fileName, bool zip)
		{
			try
			{
				return ObjectConverter.ToDTO(service.GetFile(appName, version.ToString(), fileName, zip));
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}
		}

		/// <summary>
		/// Получает часть файла обновления из приложения <paramref name="appName"/> версии
		/// <paramref name="version"/> с именем <paramref name="fileName"/>,
		/// начиная с байта <paramref name="beginByte"/>,
		/// до байта <paramref name="endByte"/> включительно.
		/// От клиента ожидается отправка сообщения после успешного скачивания,
		/// используя метод <see cref="UpdateDownloadingEnd"/>.
		/// </summary>
		/// <param name="appName">Имя приложения.</param>
		/// <param name="version">Версия приложения.</param>
		/// <param name="fileName">Имя файла.</param>
		/// <param name="beginByte">Начальный байт.</param>
		/// <param name="endByte">Последний байт.</param>
		/// <returns>Часть запрошенного файла.</returns>
		[SoapDocumentMethod(
            "http://allabex.ru/IUpdateService/GetFilePart")]
		[WebMethod(MessageName = "GetFilePart")]
		[return: XmlElement(DataType = "base64Binary")]
		public byte[] GetFilePart(
			string appName, Version version, string fileName, long beginByte, long endByte)
		{
			try
			{
				// The whole part is held in memory before it is returned as base64, so memory
				// grows with endByte - beginByte + 1. For example, 0 to 1048575 buffers 1 MiB.
				using (var stream = new System.IO.MemoryStream())
				{
					service.ReadFilePart(appName, version.ToString(), fileName, beginByte, endByte, stream);
					return stream.ToArray();
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}
		}

		private void LogTrace(string text)
		{
			service.LogTrace(text);
		}

		private void LogInfo(string text)
		{
			service.LogInfo(text);
		}

		/// <summary>
		/// Both logging overloads forward to the core component, so web service errors land in the
		/// same log as the rest of the service.
		/// </summary>
		private void LogError(Exception error)
		{
			service.LogError(error);
		}

        private void LogError(string text, Exception error)
        {
			service.LogError(text, error);
        }

        private SoapException CreateSoapException(Exception ex)
        {
			// The full text with stack trace is sent only when DebugEnabled is set. Otherwise just
			// the message goes into the fault.
			string message = Settings.DebugEnabled ? ex.ToString() : ex.Message;
			return new SoapException(message, SoapException.ServerFaultCode, ex);
        }
    }
}
