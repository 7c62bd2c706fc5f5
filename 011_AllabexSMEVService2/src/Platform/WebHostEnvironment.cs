/*
 * Adapts a plain IHostEnvironment to IWebHostEnvironment so code that needs a web environment can
 * run under a generic host. The application name, content root path, content root file provider
 * and environment name read and write straight through to the wrapped host environment.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;

namespace Allabex.SMEV.Service2.Platform
{
	public class WebHostEnvironment : IWebHostEnvironment
	{
		private readonly IHostEnvironment HostEnvironment;

		public WebHostEnvironment(IHostEnvironment hostEnvironment)
		{
			HostEnvironment = hostEnvironment;
		}

		public string ApplicationName
		{
			get => HostEnvironment.ApplicationName;
			set => HostEnvironment.ApplicationName = value;
		}

		public IFileProvider ContentRootFileProvider
		{
			get => HostEnvironment.ContentRootFileProvider;
			set => HostEnvironment.ContentRootFileProvider = value;
		}

		public string ContentRootPath
		{
			get => HostEnvironment.ContentRootPath;
			set => HostEnvironment.ContentRootPath = value;
		}

		public string EnvironmentName
		{
			get => HostEnvironment.EnvironmentName;
			set => HostEnvironment.EnvironmentName = value;
		}

		/// <summary>
		/// The web root values live only in this object and start as null; setting them does not
		/// touch the wrapped environment.
		/// </summary>
		public string WebRootPath { get; set; }
		public IFileProvider WebRootFileProvider { get; set; }
	}
}
