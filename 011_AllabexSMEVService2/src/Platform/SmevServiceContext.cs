/*
 * Application context for the SMEV service, built on ApplicationContext. It takes its application
 * type from the environment, always reports non-standard mode, and starts in the SmevApplication
 * licensing mode, which callers may reassign.
 */
namespace Allabex.SMEV.Service2.Platform
{
	using Core;
	using DbClient;
	using Core.Configuration;
	using Core.Localization;
	using Microsoft.Extensions.Options;

	public class SmevServiceContext : ApplicationContext
	{
		public SmevServiceContext(
			IAppEnvironment appEnvironment,
			DbAccessProvider dbAccessProvider,
			ILocaleManager localeManager,
			IOptions<AppNameConfig> appNameOptions)
			: base(appEnvironment, dbAccessProvider, localeManager, appNameOptions)
		{
		}

		public override ApplicationType ApplicationType => AppEnvironment.ApplicationType;

		public override bool IsStandardMode => false;
		public override LicensingMode LicensingMode { get; set; } = LicensingMode.SmevApplication;
	}
}
