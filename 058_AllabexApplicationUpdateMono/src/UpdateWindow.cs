/*
 * Defines the event-argument types raised around an application update: a version-selection
 * dialog, the start and completion of update, upload and database-script steps, and per-script and
 * upload progress. The start types derive from StartedEventArgsBase, which carries the AppInfo and
 * a writable Cancel flag that handlers can set. Upload progress forwards its Cancel to a per-file
 * progress object, so overall and per-file cancellation share one flag.
 */
using Allabex.Core.MonoControls;
using Allabex.WCF.UpdateService.Client;
using System;
using System.Collections.Generic;

namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Extends the message-box arguments with a list of versions to offer, the result code of the
	/// update check, and the version chosen.
	/// </summary>
	[Serializable]
	public class SelectVersionDialogEventArgs : MessageBoxEventArgs
	{
		#region fields
		private List<string> m_Versions;
		private string m_SelectedVersion;
		private CheckUpdatesResultCode m_VersionCode;

		#endregion

		#region ctor
		public SelectVersionDialogEventArgs()
		{

		}

		public SelectVersionDialogEventArgs(string text) : this()
		{
			Text = text;
		}

		public SelectVersionDialogEventArgs(string text, string caption) : this(text)
		{
			Caption = caption;
		}

		public SelectVersionDialogEventArgs(string text, string caption, MonoMessageBoxButtons buttons) : this(text, caption)
		{
			Buttons = buttons;
		}

		public SelectVersionDialogEventArgs(string text, string caption, MonoMessageBoxButtons buttons, MonoMessageBoxIcon icon) : this(text, caption, buttons)
		{
			Icon = icon;
		}

		/// <summary>
		/// Each constructor calls the overload with one fewer argument before setting its own
		/// property, so text, caption, buttons, icon and default button are assigned in that order.
		/// </summary>
		public SelectVersionDialogEventArgs(string text, string caption, MonoMessageBoxButtons buttons, MonoMessageBoxIcon icon, MonoMessageBoxDefaultButton defaultButton) : this(text, caption, buttons, icon)
		{
			DefaultButton = defaultButton;
		}

		#endregion

		#region public props
		/// <summary>
		/// The setter stores the caller's list reference as is, so later changes to that list show
		/// through this property.
		/// </summary>
		public List<string> Versions
		{
			get { return this.m_Versions; }
			set { this.m_Versions = value; }
		}

		public string SelectedVersion
		{
			get { return this.m_SelectedVersion; }
			// The setter is protected internal, so only this assembly or derived classes can
			// record the choice.
			protected internal set { this.m_SelectedVersion = value; }
		}

		public CheckUpdatesResultCode VersionCode
		{
			get { return this.m_VersionCode; }
			set { this.m_VersionCode = value; }
		}

		#endregion


		/// <summary>
		/// Prefixes the selected version with a fixed label; when SelectedVersion is null,
		/// string.Format puts an empty string there and only the label remains.
		/// </summary>
		public override string ToString()
		{
			return string.Format("Версия:{0}", SelectedVersion);
		}
	}

	[Serializable]
	public abstract class StartedEventArgsBase : EventArgs
	{
		#region ctor
		/// <summary>
		/// Leaves AppInfo null; Cancel is false from the field initializer.
		/// </summary>
		protected StartedEventArgsBase()
		{

		}

		protected StartedEventArgsBase(AppInfo appInfo)
		{
			AppInfo = appInfo;
			Cancel = false;
		}

		#endregion

		#region public props
		public AppInfo AppInfo
		{
			get { return this.m_AppInfo; }
			set { this.m_AppInfo = value; }
		}

		/// <summary>
		/// Starts false; a handler can set it to true.
		/// </summary>
		public bool Cancel
		{
			get { return this.m_Cancel; }
			set { this.m_Cancel = value; }
		}
		#endregion

		#region fields
		private AppInfo m_AppInfo;
		private bool m_Cancel = false;
		#endregion


		public override string ToString()
		{
			return string.Format("{0}", this.AppInfo);
		}
	}

	[Serializable]
	public class UpdateCompletedEventArgs : CompletedEventArgsBase
	{
		#region fields & properties
		private UpdateResult m_Result;
		public UpdateResult Result { get { return m_Result; } set { m_Result = value; } }

		#endregion

		#region ctor
		/// <summary>
		/// Private, so code outside the class must supply an AppInfo.
		/// </summary>
		private UpdateCompletedEventArgs()
		{

		}

		public UpdateCompletedEventArgs(AppInfo appInfo) : base(appInfo)
		{
		}

		public UpdateCompletedEventArgs(AppInfo appInfo, UpdateResult result) : base(appInfo)
		{
			Result = result;
		}
		#endregion

		public override string ToString()
		{
			return string.Format("{0}", AppInfo);
		}
	}

	[Serializable]
	public class UpdateDbCompletedEventArgs : CompletedEventArgsBase
	{
		#region fields
		private Allabex.ApplicationUpdate.Mono.DbUpdate.UpdateDbResult m_Result;
		#endregion

		#region public props
		public Allabex.ApplicationUpdate.Mono.DbUpdate.UpdateDbResult Result
		{
			get { return this.m_Result; }
			set { this.m_Result = value; }
		}
		#endregion


		#region ctor
		/// <summary>
		/// Public, unlike the private parameterless constructors of the other completion types, so
		/// an instance can exist with both AppInfo and Result unset.
		/// </summary>
		public UpdateDbCompletedEventArgs()
		{

		}

		public UpdateDbCompletedEventArgs(AppInfo appInfo) : base(appInfo)
		{

		}

		#endregion
	}

	[Serializable]
	public class UpdateDbEventArgs : StartedEventArgsBase
	{
		#region fields
		private Allabex.ApplicationUpdate.Mono.DbUpdate.SqlScriptsContainer m_Scripts;
		#endregion

		#region public props
		public Allabex.ApplicationUpdate.Mono.DbUpdate.SqlScriptsContainer Scripts
		{
			get { return this.m_Scripts; }
			set { this.m_Scripts = value; }
		}
		#endregion


		#region ctor
		public UpdateDbEventArgs() : base()
		{

		}

		public UpdateDbEventArgs(AppInfo appInfo, Allabex.ApplicationUpdate.Mono.DbUpdate.SqlScriptsContainer scripts) : base(appInfo)
		{
			Scripts = scripts;
		}
		#endregion
	}

	/// <summary>
	/// Carries the one SQL script that a progress notification concerns; unlike the other types
	/// here it has no Serializable attribute.
	/// </summary>
	public class UpdateDbProgressEventArgs : EventArgs
	{
		#region fields
		private Allabex.ApplicationUpdate.Mono.DbUpdate.SqlScript m_Script;
		#endregion

		#region public props
		public Allabex.ApplicationUpdate.Mono.DbUpdate.SqlScript Script
		{
			get { return this.m_Script; }
			set { this.m_Script = value; }
		}
		#endregion


		#region ctor
		public UpdateDbProgressEventArgs()
		{

		}

		public UpdateDbProgressEventArgs(Allabex.ApplicationUpdate.Mono.DbUpdate.SqlScript script)
		{
			Script = script;
		}
		#endregion
	}

	[Serializable]
	public class UpdateEventArgs : StartedEventArgsBase
	{
		#region fields
		private string m_Directory;
		private string m_Version;
		#endregion

		#region public props
		/// <summary>
		/// Both setters are private, so Directory and Version are fixed once the public constructor
		/// has run.
		/// </summary>
		public string Directory
		{
			get { return this.m_Directory; }
			private set { this.m_Directory = value; }
		}

		public string Version
		{
			get { return this.m_Version; }
			private set { this.m_Version = value; }
		}
		#endregion


		#region ctor
		private UpdateEventArgs()
		{

		}

		/// <summary>
		/// Takes the directory before the version, the reverse of UploadEventArgs, so swapped
		/// string arguments would still compile.
		/// </summary>
		public UpdateEventArgs(AppInfo appInfo, string dir, string version) : base(appInfo)
		{
			Directory = dir;
			Version = version;
		}
		#endregion
	}

	[Serializable]
	public class UploadCompletedEventArgs : CompletedEventArgsBase
	{
		#region fields
		private UploadResult m_Result;
		public UploadResult Result { get { return m_Result; } set { m_Result = value; } }
		#endregion

		#region ctor
		private UploadCompletedEventArgs()
		{

		}

		public UploadCompletedEventArgs(AppInfo appInfo) : base(appInfo)
		{
		}

		public UploadCompletedEventArgs(AppInfo appInfo, UploadResult result) : base(appInfo)
		{
			Result = result;
		}
		#endregion
	}

	[Serializable]
	public class UploadEventArgs : StartedEventArgsBase
	{
		#region fields
		private string m_Version;
		private string m_Directory;
		#endregion

		#region public props
		public string Version
		{
			get { return this.m_Version; }
			private set { this.m_Version = value; }
		}

		public string Directory
		{
			get { return this.m_Directory; }
			private set { this.m_Directory = value; }
		}
		#endregion


		#region ctor
		private UploadEventArgs()
		{

		}

		/// <summary>
		/// Takes the version before the directory, the reverse of UpdateEventArgs.
		/// </summary>
		public UploadEventArgs(AppInfo appInfo, string version, string dir) : base(appInfo)
		{
			Version = version;
			Directory = dir;
		}
		#endregion
	}

	/// <summary>
	/// Describes progress over a whole upload: which file is current out of how many, total and
	/// uploaded byte counts, speed and time values, plus the current file's own progress.
	/// </summary>
	[Serializable]
	public class UploadProgressEventArgs : EventArgs
	{
		#region fields
		private int m_UploadingFileIndex;
		private UploadFileProgressEventArgs m_FileProgressInfo;
		private int m_AllFilesCount;
		private long m_FullSize;
		private long m_UploadedSize;
		private float m_Speed;
		private TimeSpan m_TimeLeave;
		private TimeSpan m_TimeLeft;
		#endregion

		#region props
		public int UploadingFileIndex
		{
			get { return this.m_UploadingFileIndex; }
			set { this.m_UploadingFileIndex = value; }
		}

		public UploadFileProgressEventArgs FileProgressInfo
		{
			get { return this.m_FileProgressInfo; }
			private set { this.m_FileProgressInfo = value; }
		}

		public int AllFilesCount
		{
			get { return this.m_AllFilesCount; }
			set { this.m_AllFilesCount = value; }
		}

		public long FullSize
		{
			get { return this.m_FullSize; }
			set { this.m_FullSize = value; }
		}

		public long UploadedSize
		{
			get { return this.m_UploadedSize; }
			set { this.m_UploadedSize = value; }
		}

		public float Speed
		{
			get { return this.m_Speed; }
			set { this.m_Speed = value; }
		}

		public TimeSpan TimeLeave
		{
			get { return this.m_TimeLeave; }
			set { this.m_TimeLeave = value; }
		}

		public TimeSpan TimeLeft
		{
			get { return this.m_TimeLeft; }
			set { this.m_TimeLeft = value; }
		}

		/// <summary>
		/// Reads and writes FileProgressInfo.Cancel, so it needs FileProgressInfo set; after the
		/// parameterless constructor that property is null and any access throws
		/// NullReferenceException.
		/// </summary>
		public bool Cancel
		{
			get { return FileProgressInfo.Cancel; }
			set { FileProgressInfo.Cancel = value; }
		}
		#endregion

		#region ctor
		public UploadProgressEventArgs()
		{

		}

		/// <summary>
		/// Keeps the caller's object rather than a copy, because writing a member through a
		/// property's return value only compiles for a class; setting Cancel here is therefore
		/// visible through the caller's reference.
		/// </summary>
		public UploadProgressEventArgs(UploadFileProgressEventArgs fileProgressInfo)
		{
			this.FileProgressInfo = fileProgressInfo;
		}
		#endregion

		public override string ToString()
		{
			// Falls back to the object default, which returns the type name.
			return base.ToString();
		}
	}
}
