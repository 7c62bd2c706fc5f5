/*
 * Plain data holder with the same version summary fields as the DOM AppVersionInfo.
 */
using System;

namespace Allabex.UpdateService.VMO
{
	public class AppVersionInfo
	{
		public string Version { get; set; }
		public long TotalSize { get; set; }
		public int FilesCount { get; set; }
		public DateTime PublishDate { get; set; }
		public bool Zip { get; set; }
	}
}
