/*
 * Holds a ServiceDescription that must not be null and hands the same instance back from
 * GetServiceDescription, unchanged.
 */
using System;
using System.Web.Services.Description;

namespace Allabex.UpdateService.SOA
{
	/// <summary>
	/// A WSDL document of the service.
	/// </summary>
	public class Wsdl
	{
		private ServiceDescription serviceDescription;

		public Wsdl(ServiceDescription serviceDescription)
		{
			if (serviceDescription == null)
				throw new ArgumentNullException("serviceDescription");

			this.serviceDescription = serviceDescription;
		}

		public ServiceDescription GetServiceDescription()
		{
			return serviceDescription;
		}
	}
}
