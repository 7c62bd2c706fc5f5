using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Allabex.UpdateService.DOM
{
	/// <summary>
	/// One published version of an application, kept either as a folder or as a zip
	/// (System.IO.Compression) whose entries sit under a folder named after the version.
	/// </summary>
	public class AppVersionInfo : IComparable
	{
		public AppVersionInfo(DirectoryInfo versionDir)
		{
			if (versionDir == null)
				throw new ArgumentNullException("versionDir");

			Version = versionDir.Name;
			// All nested files are counted. PublishDate is the folder's creation time.
			var files = versionDir.GetFiles("*.*", SearchOption.AllDirectories);
			FilesCount = files.Count();
			TotalSize = files.Sum(file => file.Length);
			PublishDate = versionDir.CreationTime;
			Zip = false;
		}

		public AppVersionInfo(string version, FileInfo versionZip)
		{
			using (var zip = ZipFile.OpenRead(versionZip.FullName))
			{
				Version = version;
				// Directory entries are skipped so that only files are counted, as in the folder
				// constructor; sizes are uncompressed.
				var files = zip.Entries.Where(entry => !entry.FullName.EndsWith("/"));
				FilesCount = files.Count();
				TotalSize = files.Sum(file => file.Length);
				PublishDate = versionZip.CreationTime;
				Zip = true;
			}
		}

		public string Version { get; set; }
		public int FilesCount { get; set; }
		public long TotalSize { get; set; }
		public DateTime PublishDate { get; set; }
		public bool Zip { get; set; }

		/// <summary>
		/// Versions are compared as parsed numbers; an unparseable version equals nothing.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as AppVersionInfo;
			if (other == null)
				return false;

			Version thisVersion;
			if (!System.Version.TryParse(Version, out thisVersion))
				return false;

			Version thatVersion;
			if (!System.Version.TryParse(other.Version, out thatVersion))
				return false;

			return thisVersion == thatVersion;
		}

		public override int GetHashCode()
		{
			Version version;
			return System.Version.TryParse(Version, out version) ? version.GetHashCode() : (Version ?? "").GetHashCode();
		}

		/// <summary>
		/// Unparseable versions sort before parseable ones. Numeric comparison puts 1.10 after 1.9.
		/// </summary>
		public int CompareTo(object obj)
		{
			Version thisVersion;
			if (!System.Version.TryParse(Version, out thisVersion))
				return -1;

			Version thatVersion;
			if (!System.Version.TryParse(((AppVersionInfo)obj).Version, out thatVersion))
				return 1;

			return thisVersion.CompareTo(thatVersion);
		}

		public override string ToString()
		{
			return Version;
		}
	}
}
