using System.Linq;

namespace Allabex.UpdateService
{
	/// <summary>
	/// Turns the service's DOM objects into the JSO transfer objects the API sends. A null object
	/// converts to null.
	/// </summary>
	public static class ObjectConverter
	{
		public static JSO.AppInfo ToJSO(this DOM.AppInfo obj)
		{
			if (obj == null)
				return null;

			return new JSO.AppInfo
			{
				AppName = obj.AppName,
				Versions = obj.Versions == null ? null : obj.Versions.ToList()
			};
		}

		public static JSO.AppVersionInfo ToJSO(this DOM.AppVersionInfo obj)
		{
			if (obj == null)
				return null;

			return new JSO.AppVersionInfo
			{
				Version = obj.Version,
				FilesCount = obj.FilesCount,
				TotalSize = obj.TotalSize
			};
		}

		public static JSO.AppFileInfo ToJSO(this DOM.AppFileInfo obj)
		{
			if (obj == null)
				return null;

			return new JSO.AppFileInfo
			{
				RelativeName = obj.RelativeName,
				Version = obj.Version == null ? null : obj.Version.ToString(),
				Checksum = obj.Checksum,
				Attributes = obj.Attributes.ToString(),
				Size = obj.Size,
				LastWriteTime = obj.LastWriteTime
			};
		}
	}
}
