/*
 * Summarizes one published application version, read either from an unpacked version folder or
 * from a zip archive, as its file count, uncompressed total size, publish time and a zip flag.
 * Equality, hashing and ordering parse the version string as System.Version, so versions compare
 * by number rather than by text.
 */
using System;
using System.IO;
using System.Linq;

using Ionic.Zip;

namespace Allabex.UpdateService.DOM
{
	public class AppVersionInfo : IComparable
	{
		public AppVersionInfo(DirectoryInfo versionDir)
		{
			if (versionDir == null)
				throw new ArgumentNullException("versionDir");

			Version = versionDir.Name;
			// Searches all subfolders, and only files are counted and summed, not directories.
			var files = versionDir.GetFiles("*.*", SearchOption.AllDirectories);
			FilesCount = files.Count();
			TotalSize = files.Sum(file => file.Length);
			PublishDate = versionDir.CreationTime;
			Zip = false;
		}

		public AppVersionInfo(string version, FileInfo versionZip)
		{
			using (var zip = ZipFile.Read(versionZip.FullName))
			{
				Version = version;
				// Directory entries are skipped so the count matches the folder form.
				var files = zip.Entries.Where(entry => !entry.IsDirectory);
				FilesCount = files.Count();
				TotalSize = files.Sum(file => file.UncompressedSize);
				PublishDate = versionZip.CreationTime;
				Zip = true;
			}
		}

		public string Version { get; set; }
		public int FilesCount { get; set; }
		public long TotalSize { get; set; }
		public DateTime PublishDate { get; set; }
		public bool Zip { get; set; }

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			Version thisVersion;
			if (!System.Version.TryParse(Version, out thisVersion))
				return false;

			Version thatVersion;
			if (!System.Version.TryParse(((AppVersionInfo) obj).Version, out thatVersion))
				return false;

			return thisVersion == thatVersion;
		}

		public override int GetHashCode()
		{
			Version parsedVersion;
			// Equal parsed versions give equal hashes, and unparsable strings fall back to the
			// text hash.
			return System.Version.TryParse(Version, out parsedVersion)
				? parsedVersion.GetHashCode()
				: (Version ?? "").GetHashCode();
		}

		/// <summary>
		/// Example: "1.10" against "1.9" parses to minor 10 against 9, so it sorts after. An
		/// unparsable version sorts before any parsable one, and two unparsable ones compare
		/// ordinally.
		/// </summary>
		public int CompareTo(object obj)
		{
			Version thisVersion;
			if (!System.Version.TryParse(Version, out thisVersion))
			{
				Version otherVersion;
				return System.Version.TryParse(((AppVersionInfo) obj).Version, out otherVersion)
					? -1
					: string.CompareOrdinal(Version, ((AppVersionInfo) obj).Version);
			}

			Version thatVersion;
			if (!System.Version.TryParse(((AppVersionInfo) obj).Version, out thatVersion))
				return 1;

			return thisVersion.CompareTo(thatVersion);
		}

		public override string ToString()
		{
			return Version;
		}
	}
}
