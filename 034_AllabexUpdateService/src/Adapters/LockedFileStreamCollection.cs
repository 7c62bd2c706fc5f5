/*
 * Keeps one shared LockedFileStream per file path and counts how many holders use it. LockFile and
 * UnlockFile both run under the base collection's SyncRoot, so finding, adding, counting and
 * removing an entry happen as one step. Each LockFile call must be matched by one UnlockFile. When
 * the count drops to zero the stream is disposed and removed. Dispose disposes every stream still
 * held.
 */
using System;
using Allabex.WCF.Common.MultiThreading;

namespace Allabex.UpdateService.Adapters
{
	public sealed class LockedFileStreamCollection : ThreadSafeStringIgnoreCaseKeyedCollection<LockedFileStream>, IDisposable
	{
		private bool disposed = false;

		public LockedFileStreamCollection()
		{
		}

		public LockedFileStream LockFile(string filePath)
		{
			if (string.IsNullOrEmpty(filePath)) throw new ArgumentException("filePath");

			// Входим в критическую секцию
			System.Threading.Monitor.Enter(SyncRoot);
			try
			{
				// A null result means no holder has this path yet, so the new stream is added with
				// count 0 and then raised to 1.
				var file = this[filePath];

				if (file == null)
				{
					file = new LockedFileStream(filePath);
					Items.Add(file);
				}
				file.Count += 1;

				return file;
			}
			finally
			{
				// Выходим из критической секции.
				System.Threading.Monitor.Exit(SyncRoot);
			}
		}

		public void UnlockFile(string filePath)
		{
			if (string.IsNullOrEmpty(filePath)) throw new ArgumentException("filePath");

			var file = this[filePath];
			if (file != null)
				UnlockFile(file);
		}

		public void UnlockFile(LockedFileStream file)
		{
			if (file == null) throw new ArgumentNullException("file");

			// Входим в критическую секцию
			System.Threading.Monitor.Enter(SyncRoot);
			try
			{
				// Contains skips a stream that another unlock has already removed, so a stale
				// reference does not lower a count again.
				if (Items.Contains(file))
				{
					file.Count -= 1;

					if (file.Count <= 0)
					{
						file.Dispose();
						Items.Remove(file);
					}
				}
			}
			finally
			{
				// Выходим из критической секции.
				System.Threading.Monitor.Exit(SyncRoot);
			}
		}

		#region IDisposable members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (disposed) return;

			// Входим в критическую секцию
			System.Threading.Monitor.Enter(this);
			try
			{
				if (disposed) return;

				if (disposing)
				{
					foreach (LockedFileStream item in this)
					{
						item.Dispose();
					}
				}
				disposed = true;
			}
			finally
			{
				// Выходим из критической секции.
				System.Threading.Monitor.Exit(this);
			}
		}

		~LockedFileStreamCollection()
		{
			Dispose(false);
		}

		#endregion
	}
}
