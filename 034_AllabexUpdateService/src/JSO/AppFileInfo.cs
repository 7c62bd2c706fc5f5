/*
 * Serializable record describing one file of an update version by path, checksum, attributes, size
 * and write time.
 */
using System;

namespace Allabex.UpdateService.JSO
{
	[Serializable]
	public class AppFileInfo
	{
		public string RelativeName { get; set; }

		public string Version { get; set; }

		public string Checksum { get; set; }

		public string Attributes { get; set; }

		public long Size { get; set; }

		public DateTime LastWriteTime { get; set; }
	}
}
