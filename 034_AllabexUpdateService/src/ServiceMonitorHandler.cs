/*
 * Answers an HTTP request with a UTF-8 plain-text status report: a heading with the service
 * version, then a line saying the service works normally. IsReusable is false, so ASP.NET does not
 * reuse one instance across requests. If writing the report throws, the handler adds an error
 * line, sets status 500, writes again and logs the exception through the service.
 */
using System;
using System.Text;
using System.Web;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.UpdateService
{
	public class ServiceMonitorHandler : IHttpHandler
	{
		private UpdateService service;

		public ServiceMonitorHandler()
			: this(UpdateService.DefaultInstance)
		{
		}

		/// <summary>
		/// Создаёт объект сборщика информации о состоянии сервера.
		/// </summary>
		/// <param name="service">Служба записи версий.</param>
		/// <exception cref="ArgumentNullException">
		/// Необходимый параметр <paramref name="service"/> имеет мнимое значение.
		/// </exception>
		public ServiceMonitorHandler(UpdateService service)
		{
			if (service == null)
				throw new ArgumentNullException("service");

			this.service = service;
		}

		bool IHttpHandler.IsReusable { get { return false; } }

		void IHttpHandler.ProcessRequest(HttpContext httpContext)
		{
			var request = httpContext.Request;
			var response = httpContext.Response;
			response.ContentEncoding = Encoding.UTF8;
			response.ContentType = "text/plain; charset=utf-8";
			var serverTime = service.GetServerDateTime();
			var serviceVersion = service.GetServiceVersion();
			StringBuilder output = new StringBuilder();
			output.AppendFormat("Кейсистемс Сервис обновлений, версия: {0}",
				serviceVersion).AppendLine();
			// Only the writing of the report is guarded here. An exception from the time or
			// version lookups above leaves this method uncaught.
			try
			{
				output.AppendLine("Сервис работает в штатном режиме.");
				response.Write(output.ToString());
			}
			catch (Exception ex)
			{
				output.AppendLine("Ошибка мониторинга сервиса.");
				response.StatusCode = 500;
				response.Write(output.ToString());
				service.LogError(ex);
			}
		}
	}
}
