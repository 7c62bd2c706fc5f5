using System.Diagnostics.CodeAnalysis;
using System;
using System.Reflection;

namespace Allabex.UpdateService
{
	/// <summary>
	/// Версия сервера
	/// </summary>
	public sealed class ServiceVersion
	{
		/// <summary>
		/// Версия сервера
		/// </summary>
		public static ServiceVersion Current
		{
			get
			{
				return new ServiceVersion();
			}
		}

		private ServiceVersion()
		{
			var assembly = (typeof (ServiceVersion).Assembly);
			var version = assembly.GetName().Version;

		    // Only Major.Minor.Build are kept, and the revision is dropped.
		    Version = $"{version.Major:0}.{version.Minor:0}.{version.Build}";
		}

		/// <summary>
		/// Номер версии
		/// </summary>
		public string Version { get; private set; }

		/// <summary>
		/// Возвращает номер версии.
		/// </summary>
		/// <returns>Номер версии.</returns>
		public Version GetVersion()
		{
            // Reads Current, not this instance. Any text from " (" on is cut off before parsing.
            var result = ServiceVersion.Current.Version;
            var index = result.IndexOf(" (");
            if (index > -1)
                result = result.Substring(0, index);

		    return new Version(result);
		}

		/// <summary>
		/// Возвращает дату-время билда.
		/// </summary>
		/// <returns>Дата-время билда.</returns>
		public DateTime GetDate()
		{
			var version = GetVersion();
			// The build number counts days since 2000-01-01. For example, build 100 gives
			// 2000-04-10.
			var span = TimeSpan.FromDays(version.Build);

			return (new DateTime(2000, 1, 1) + span);
		}

		/// <summary>
		/// Возвращает <c>Version</c>.
		/// </summary>
		public override string ToString()
		{
			return Version;
		}
	}
}
