using System;
using System.IO;
using System.IO.Compression;

namespace Allabex.UpdateService.DOM
{
	/// <summary>
	/// The constructor from a System.IO.Compression zip entry, the form the ASP.NET Core generation's
	/// FileAdapter (036) reads version zips in.
	/// </summary>
	public partial class AppFileInfo
	{
		public AppFileInfo(ZipArchiveEntry zipEntry, string fileName, bool calcChecksum)
		{
			RelativeName = fileName;
			// Size is the uncompressed length, so it matches the extracted file.
			Size = zipEntry.Length;
			// The low word of the external attributes holds the DOS attributes.
			Attributes = (FileAttributes)(zipEntry.ExternalAttributes & 0xFFFF);
			LastWriteTime = zipEntry.LastWriteTime.LocalDateTime;
			// Zip entries never get a Version, because FileVersionInfo needs a path on disk.
			Zip = true;

			if (calcChecksum)
			{
				// The hash covers the decompressed bytes, so it equals the checksum of the
				// extracted file.
				using (var stream = zipEntry.Open())
				{
					Checksum = CalcChecksum(stream);
				}
			}
		}
	}
}
