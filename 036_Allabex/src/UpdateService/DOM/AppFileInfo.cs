using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace Allabex.UpdateService.DOM
{
	/// <summary>
	/// Metadata for one file of an application version, built from either a file on disk or a
	/// System.IO.Compression zip entry (the form FileAdapter reads version zips in).
	/// </summary>
	public class AppFileInfo
	{
		public AppFileInfo(FileInfo fileInfo, string fileName, bool calcChecksum)
		{
			RelativeName = fileName;
			Size = fileInfo.Length;
			Attributes = fileInfo.Attributes;
			LastWriteTime = fileInfo.LastWriteTime;
			Zip = false;

			// Version stays null when the file has no version resource or the text does not parse.
			var versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileInfo.FullName);
			if (versionInfo != null && !String.IsNullOrWhiteSpace(versionInfo.FileVersion))
			{
				Version version;
				if (System.Version.TryParse(versionInfo.FileVersion, out version))
					Version = version;
			}

			// Checksum stays null unless it is requested, because hashing reads the whole file.
			if (calcChecksum)
			{
				using (var stream = fileInfo.OpenRead())
				{
					Checksum = CalcChecksum(stream);
				}
			}
		}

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

		public string RelativeName { get; set; }

		public Version Version { get; set; }

		public string Checksum { get; set; }

		public FileAttributes Attributes { get; set; }

		public long Size { get; set; }

		public DateTime LastWriteTime { get; set; }

		public bool Zip { get; set; }

		/// <summary>
		/// MD5 of the stream, read from its current position to the end, as lowercase hex with two
		/// digits per byte.
		/// </summary>
		public static string CalcChecksum(Stream stream)
		{
			var builder = new StringBuilder();
			using (var md5 = MD5.Create())
			{
				foreach (var b in md5.ComputeHash(stream))
				{
					builder.Append(b.ToString("x2"));
				}
			}

			return builder.ToString();
		}

		public override string ToString()
		{
			return RelativeName;
		}
	}
}
