using System;
using System.Web;
using System.Web.Services.Description;
using Microsoft.Web.Services3.Messaging;

namespace Allabex.UpdateService.SOA
{
	/// <summary>
	/// Обработчик, реализующий методы ASMX для передачи
	/// данных в бинарном формате.
	/// </summary>
	public sealed class UpdateWebServiceReceiver : WebServiceReceiver
	{
		private UpdateService service;

		public UpdateWebServiceReceiver()
			: this(UpdateService.DefaultInstance)
		{
		}

		/// <summary>
		/// Создаёт объект обработчика запросов.
		/// </summary>
		public UpdateWebServiceReceiver(UpdateService service)
			: base(new UpdateWebService(service))
		{
			this.service = service;
		}

		/// <summary>
		/// Requests recognised as SOAP go to the SOAP pipeline. Everything else goes to the
		/// non-SOAP path of the base handler.
		/// </summary>
		public override void ProcessRequest(HttpContext httpContext)
		{
			if (httpContext == null)
				throw new ArgumentNullException("httpContext");
			// Проверка на метод SOAP
			// В коде класса WebServiceHandler указанный ниже тип инкапсулирован.
			// Для корректной проверки используется метод IsSoapRequest(HttpRequest).
			if (httpContext.Request.IsSoapRequest())
				base.ProcessAspNetSoapRequest(httpContext);
			else
				base.ProcessAspNetNonSoapRequest(httpContext);
		}

		/// <summary>
		/// Exposes the protected WSDL generation so a caller can build the description for a given
		/// service URL.
		/// </summary>
		public ServiceDescription GetServiceDescription(Uri serviceUrl)
		{
			return base.GetDescription(serviceUrl);
		}
	}
}
