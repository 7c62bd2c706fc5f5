/*
 * Exposes two required attributes of a .NET configuration element: terminateInterval as an int
 * (default 0) and enableLogging as a bool (default false). Each property reads and writes its
 * value through the base class indexer, keyed by the attribute name constant.
 */
using System.Configuration;


namespace Allabex.SMEV.Service.Configuration.MaintenanceService
{
	public class MaintenanceServiceElement : ConfigurationElement
	{
		private const string TERMINATE_INTERVAL_PROPERTY = "terminateInterval";
		private const string ENABLE_LOGGING_PROPERTY = "enableLogging";


		[ConfigurationProperty(
			TERMINATE_INTERVAL_PROPERTY,
			IsRequired = true,
			DefaultValue = 0)]
		public int TerminateInterval
		{
			// The cast relies on the configuration system having converted the attribute text to
			// an int, as the property declaration specifies.
			get => (int)this[TERMINATE_INTERVAL_PROPERTY];
			set => this[TERMINATE_INTERVAL_PROPERTY] = value;
		}


		[ConfigurationProperty(
			ENABLE_LOGGING_PROPERTY,
			IsRequired = true,
			DefaultValue = false)]
		public bool EnableLogging
		{
			get => (bool)this[ENABLE_LOGGING_PROPERTY];
			set => this[ENABLE_LOGGING_PROPERTY] = value;
		}
	}
}
