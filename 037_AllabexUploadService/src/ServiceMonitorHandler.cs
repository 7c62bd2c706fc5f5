/*
 * Plain-text HTTP handler that reports the status of the upload service. If the path info is
 * /GetServiceVersion, it returns only the version string. Any other path gets a status banner with
 * the version and a line saying the service is running normally. Text is collected in a
 * StringBuilder and written in the finally block. On an exception, the error message and exception
 * text are added to what was already collected, and the status is set to 500.
 */
using System;
using System.Text;
using System.Web;

using Allabex.WCF.UploadService;

namespace Allabex.UploadService {
	public class ServiceMonitorHandler : IHttpHandler {

		private UploadService service;

		public ServiceMonitorHandler() : this(UploadService.DefaultInstance) {
		}

		public ServiceMonitorHandler(UploadService service) {
			if(service == null) throw new ArgumentNullException("service");
			this.service = service;
		}

		/// <summary>
		/// One instance can serve many requests, because it keeps only the service reference and
		/// all other state is local to each request.
		/// </summary>
		bool IHttpHandler.IsReusable {
			get { return true; }
		}

		void IHttpHandler.ProcessRequest(HttpContext httpContext) {

			HttpRequest request = httpContext.Request;
			HttpResponse response = httpContext.Response;
			response.ContentType = "text/plain; charset=utf-8";
			StringBuilder sb = new StringBuilder();

			try {
				
				// The version is read before the path check, so if this call fails, both routes
				// return a 500.
				string serviceVersion = service.GetServiceVersion();

				if(request.PathInfo.Equals(@"/GetServiceVersion", StringComparison.InvariantCultureIgnoreCase)) {

					sb.Append(serviceVersion);

				} else {

					sb.Append("Примертех Сервис оправдательных документов");
					sb.AppendFormat(", версия: {0}", serviceVersion).AppendLine();

					switch(service.Config.ConfigFileSettings.StorageType) {
						case StorageType.FileSystem:
							break;
						case StorageType.Database:
							break;
						case StorageType.UploadService:
							break;
						case StorageType.ShareService:
							break;
					}

					sb.AppendLine("Сервис работает в штатном режиме.");
					
				}

			} catch(Exception x) {
				sb.AppendLine("Ошибка мониторинга сервиса.");
				sb.AppendLine(x.ToString());
				response.StatusCode = 500;
			} finally {
				response.Write(sb);
			}

		}
	}
}
