/*
 * Windows service lifetime that keeps the standard start handling but also asks the service
 * control manager for one more minute while the service is starting. This gives a slow startup
 * extra time before the start is treated as failed. The two constructors mirror the base
 * overloads, with and without Windows service options.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.WindowsServices;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Allabex.SMEV.Service2.SmevService
{
	using System;

	public class SmevWindowsServiceLifetime : WindowsServiceLifetime
	{
		public SmevWindowsServiceLifetime(
			IHostEnvironment environment,
			IHostApplicationLifetime applicationLifetime,
			ILoggerFactory loggerFactory,
			IOptions<HostOptions> optionsAccessor)
			: base(environment, applicationLifetime, loggerFactory, optionsAccessor)
		{
		}

		public SmevWindowsServiceLifetime(
			IHostEnvironment environment,
			IHostApplicationLifetime applicationLifetime,
			ILoggerFactory loggerFactory,
			IOptions<HostOptions> optionsAccessor,
			IOptions<WindowsServiceLifetimeOptions> windowsServiceOptionsAccessor)
			: base(environment, applicationLifetime, loggerFactory, optionsAccessor, windowsServiceOptionsAccessor)
		{
		}

		protected override void OnStart(string[] args)
		{
			base.OnStart(args);
			// The request is made after the base start handling; one minute is 60000 milliseconds.
			RequestAdditionalTime((int)new TimeSpan(0, 1, 0).TotalMilliseconds);
		}
	}
}
