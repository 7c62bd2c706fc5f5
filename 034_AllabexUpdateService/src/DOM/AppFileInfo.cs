/*
 * Describes one file of an application version, built either from a file on disk or from an entry
 * inside a zip archive read with Ionic.Zip. Both constructors copy name, size, attributes and
 * write time. Only the disk form reads a file version. Checksums are computed only on request, and
 * Checksum stays null otherwise.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Ionic.Zip;

namespace Allabex.UpdateService.DOM
{
	public partial class AppFileInfo
	{
		private string _relativeName;
		private Version _version;
		private string _checksum;
		private FileAttributes _attributes;
		private long _size;
		private DateTime _lastWriteTime;
		private bool _zip;

		public AppFileInfo(FileInfo fileInfo, string fileName, bool calcChecksum)
		{
			RelativeName = fileName;
			Size = fileInfo.Length;
			Attributes = fileInfo.Attributes;
			LastWriteTime = fileInfo.LastWriteTime;
			Zip = false;

			// Получить версию файла
			var versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileInfo.FullName);
			// A missing or unparsable version string leaves Version null instead of failing the
			// whole listing.
			if (versionInfo != null && !String.IsNullOrWhiteSpace(versionInfo.FileVersion))
			{
				try
				{
					Version = new Version(versionInfo.FileVersion);
				}
				catch
				{
				}
			}

			if (calcChecksum)
			{
				using (var stream = fileInfo.OpenRead())
				{
					Checksum = CalcChecksum(stream);
				}
			}
		}

		public AppFileInfo(ZipEntry zipEntry, string fileName, bool calcChecksum)
		{
			RelativeName = fileName;
			// Size is the uncompressed length, so it matches the file as it will be extracted.
			Size = zipEntry.UncompressedSize;
			Attributes = zipEntry.Attributes;
			LastWriteTime = zipEntry.LastModified;
			Zip = true;

			if (calcChecksum)
			{
				using (var stream = zipEntry.OpenReader())
				{
					Checksum = CalcChecksum(stream);
				}
			}
		}

		public string RelativeName
		{
			get { return _relativeName; }
			set { _relativeName = value; }
		}

		public Version Version
		{
			get { return _version; }
			set { _version = value; }
		}

		public string Checksum
		{
			get { return _checksum; }
			set { _checksum = value; }
		}

		public FileAttributes Attributes
		{
			get { return _attributes; }
			set { _attributes = value; }
		}

		public long Size
		{
			get { return _size; }
			set { _size = value; }
		}

		public DateTime LastWriteTime
		{
			get { return _lastWriteTime; }
			set { _lastWriteTime = value; }
		}

		public bool Zip
		{
			get { return _zip; }
			set { _zip = value; }
		}

		/// <summary>
		/// Returns the MD5 of the stream from its current position to the end as lowercase hex.
		/// Each byte gives two digits, so 0x0A becomes "0a" and the result has 32 characters.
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
