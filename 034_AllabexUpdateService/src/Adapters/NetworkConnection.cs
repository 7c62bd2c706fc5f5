/*
 * Maps a UNC share through the Windows WNet API with the given credentials and keeps it mapped for
 * the object's lifetime. Open goes through the private constructor, which checks the path and
 * credentials and then calls WNetAddConnection2. If that call fails, the constructor throws
 * IOException, so a returned object always holds a connection that was made successfully. Dispose,
 * or the finalizer when Dispose is never called, cancels the connection by the same path.
 */
using System;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.ComponentModel;

namespace Allabex.UpdateService.Adapters
{
	/// <summary>
	/// Создает сетевое подключение и удерживает его, пока объект NetworkConnection не будет освобожден.
	/// </summary>
	public class NetworkConnection : IDisposable
	{
		string networkPath;

		/// <summary>
		/// Создает новое подключение к сетевому пути.
		/// </summary>
		/// <param name="networkPath">Сетевой путь для подключения.</param>
		/// <param name="credentials">Имя пользователя и пароль, для подключения.</param>
		private NetworkConnection(string networkPath, NetworkCredential credentials)
		{
			if (string.IsNullOrEmpty(networkPath))
				throw new ArgumentException("Не задан сетевой путь.", "networkPath");

			// Only UNC paths such as \\server\share are accepted, so a drive-letter path fails
			// here before any network call.
			if (!networkPath.StartsWith(@"\\"))
				throw new ArgumentException(@"Сетевой путь должен начинаться с ""\"".", "networkPath");

			if (credentials == null)
				throw new ArgumentNullException("credentials");

			if (string.IsNullOrEmpty(credentials.UserName))
				throw new ArgumentException("Не указано имя пользователя.", "credentials");

			this.networkPath = networkPath;

			var userName = string.IsNullOrEmpty(credentials.Domain)
				? credentials.UserName
				: (credentials.Domain + "\\" + credentials.UserName);
			var password = credentials.Password;

			int result = WNetAddConnection2(
			     new NetResource
			          {
			               Scope = ResourceScope.GlobalNetwork,
			               ResourceType = ResourceType.Disk,
			               DisplayType = ResourceDisplayType.Share,
			               RemoteName = networkPath
			          },
			     password, userName, 0);

			// Zero means success. The error text comes from the last Win32 error, which
			// SetLastError on the import preserves, and the return code becomes the exception's
			// HResult.
			if (result != 0)
			{
				var message = new Win32Exception(Marshal.GetLastWin32Error()).Message;
				throw new IOException(message, result);
			}
		}

		/// <summary>
		/// Создает новое подключение к сетевому пути.
		/// </summary>
		/// <param name="networkPath">Сетевой путь для подключения.</param>
		/// <param name="credentials">Имя пользователя и пароль для подключения.</param>
		public static NetworkConnection Open(string networkPath, NetworkCredential credentials)
		{
			return new NetworkConnection(networkPath, credentials);
		}

		/// <summary>
		/// Sequential layout matches the field order of the native NETRESOURCE structure, which
		/// this class is marshalled to by pointer; reordering the fields breaks the call.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private class NetResource
		{
			public ResourceScope Scope;
			public ResourceType ResourceType;
			public ResourceDisplayType DisplayType;
			public int Usage;
			public string LocalName;
			public string RemoteName;
			public string Comment;
			public string Provider;
		}

		# region API Enumerations

		/// <summary>
		/// Values mirror the native RESOURCE_* scope constants, and implicit numbering makes
		/// GlobalNetwork equal 2.
		/// </summary>
		private enum ResourceScope
		{
			Connected = 1,
			GlobalNetwork,
			Remembered,
			Recent,
			Context
		};

		private enum ResourceType
		{
			Any = 0,
			Disk = 1,
			Print = 2,
			Reserved = 8,
		}

		private enum ResourceDisplayType
		{
			Generic = 0x0,
			Domain = 0x01,
			Server = 0x02,
			Share = 0x03,
			File = 0x04,
			Group = 0x05,
			Network = 0x06,
			Root = 0x07,
			ShareAdmin = 0x08,
			Directory = 0x09,
			Tree = 0x0a,
			NdsContainer = 0x0b
		}

		private enum ResourceUsage
		{
			Connectable = 0x00000001,
			Container = 0x00000002,
			NoLocalDevice = 0x00000004,
			Sibling = 0x00000008,
			Attached = 0x00000010,
			All = (Connectable | Container | Attached)
		}

		#endregion

		~NetworkConnection()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Runs for both disposal paths. Passing force as true drops the connection even while
		/// files on the share are open, and the result is ignored.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			WNetCancelConnection2(networkPath, 0, true);
		}

		[DllImport("mpr.dll", EntryPoint = "WNetAddConnection2", SetLastError = true)]
		private static extern int WNetAddConnection2(NetResource netResource, string password, string userName, int flags);

		[DllImport("mpr.dll", EntryPoint = "WNetCancelConnection2")]
		private static extern int WNetCancelConnection2(string name, int flags, bool force);
	}
}
