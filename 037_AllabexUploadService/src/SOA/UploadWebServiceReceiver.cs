/*
 * Serves HTTP requests for the upload web service through a WSE WebServiceReceiver that wraps an
 * UploadWebService built around an UploadService. SOAP requests go to the SOAP processing path and
 * all other requests go to the base non-SOAP path. It also builds the service description for a
 * given URL.
 */
using System;
using Microsoft.Web.Services3.Messaging;
using System.Web.Services.Description;
using System.Web;

namespace Allabex.UploadService.SOA {

	public sealed class UploadWebServiceReceiver : WebServiceReceiver {

		private UploadService service;

		/// <summary>
		/// Without an explicit service, the shared default UploadService instance is used.
		/// </summary>
		public UploadWebServiceReceiver() : this(UploadService.DefaultInstance) {
		}

		public UploadWebServiceReceiver(UploadService service) : base(new UploadWebService(service)) {
			this.service = service;
		}

		public override void ProcessRequest(HttpContext httpContext) {

			if(httpContext == null)
				throw new ArgumentNullException("httpContext");

			if(httpContext.Request.IsSoapRequest())
				ProcessAspNetSoapRequest(httpContext);
			else
				base.ProcessAspNetNonSoapRequest(httpContext);

		}

		public ServiceDescription GetServiceDescription(Uri serviceUrl) {
			return GetDescription(serviceUrl);
		}

	}

}
