using System;
using System.Collections.Generic;

namespace Allabex.UpdateService.JSO
{
	/// <summary>
	/// The private fields are what binary serialization writes, so renaming them changes the
	/// serialized form.
	/// </summary>
	[Serializable]
	public class AppInfo
	{
		private string appName;
		/// <summary>
		/// Nothing here initialises versions, so Versions is null until it is set.
		/// </summary>
		private List<AppVersionInfo> versions;

		/// <summary>
		/// Возвращает имя приложения.
		/// </summary>
		public string AppName { get => appName; set => appName = value; }

		/// <summary>
		/// Возвращает список версий приложения.
		/// </summary>
		public List<AppVersionInfo> Versions { get => versions; set => versions = value; }
	}
}
