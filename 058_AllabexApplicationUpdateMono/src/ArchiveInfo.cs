#region Using Directives

using System;
using System.IO;

#endregion

namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Record of an archive of replaced files for one application, with the version it holds.
	/// </summary>
	[Serializable]
	public class ArchiveInfo : IComparable<ArchiveInfo>
	{
		#region Constructors

		/// <summary>
		/// Parameterless constructor for serialization only.
		/// </summary>
		private ArchiveInfo() { }

		public ArchiveInfo(string archiveName, string appName)
		{
			Name = archiveName;
			AppName = appName;
		}

		#endregion

		#region Properties

		public string Name
		{
			get;
			private set;
		}

		public string AppName
		{
			get;
			private set;
		}

		public string ExecutableFile
		{
			get;
			set;
		}

		public DateTime? CreationDate
		{
			get
			{
				//1с пишет в бинарные файлы, БД, файлы настроек, в результате чего время создания архива (впоследствии используемое для оповещения пользователя о наличия архива с устаревшими файлами) непрерывно меняется. поэтому если возможно, берется дата не создания файла, а создания папки, в которой лежит файл (в случае с mono это папка /bin)
				if (m_CreationDate == null)
					try
					{
						// When no date was set explicitly, the last write time of the executable's
						// folder is used. Any failure, including a null ExecutableFile, yields
						// null instead of an exception.
						return Directory.GetLastWriteTime(Path.GetDirectoryName(ExecutableFile));
					}
					catch (Exception)
					{
						return null;
					}
				else
					return m_CreationDate;
			}
			set { m_CreationDate = value; }
		}
		private DateTime? m_CreationDate;

		public Version Version
		{
			get;
			set;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Orders by application name first, then by version. Names are matched for equality
		/// ignoring case but ordered with a case-sensitive culture compare. A null Version sorts
		/// first (-1), so two archives with null versions are not symmetric.
		/// </summary>
		public int CompareTo(ArchiveInfo archiveInfo)
		{
			if (AppName.Equals(archiveInfo.AppName, StringComparison.CurrentCultureIgnoreCase))
				return Version != null ? Version.CompareTo(archiveInfo.Version) : -1;
			else
				return AppName.CompareTo(archiveInfo.AppName);
		}

		#endregion
	}
}
