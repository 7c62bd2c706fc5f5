/*
 * Keeps a file locked by holding a read stream open on it, along with the lock time and a settable
 * counter. Both the public Dispose and the explicit IDisposable.Dispose lead to Dispose(true,
 * false), which closes the stream; the finalizer passes disposing false and leaves the stream
 * untouched.
 */
using System;
using System.IO;

namespace Allabex.WCF.UpdateService
{
	[Serializable]
	public class LockedFile : IDisposable
	{
		#region Locals

		string mFilePath;
		DateTime mLockTime = new DateTime();
		System.IO.FileStream mFileStream = null;
		int mCount = 0;

		protected bool disposed = false;

		#endregion

		#region Constructors
		LockedFile() { }

		public LockedFile(string filePath)
		{
			this.FilePath = filePath;
			// If the file is missing, no stream is opened and LockTime stays at the default
			// DateTime value.
			if (File.Exists(filePath))
			{
				this.FileStream = File.OpenRead(filePath);
				this.LockTime = DateTime.Now;
			}
		}
		#endregion

		#region Properties
		public string FilePath { get { return mFilePath; } private set { mFilePath = value; } }
		public DateTime LockTime { get { return mLockTime; } set { mLockTime = value; } }
		public FileStream FileStream { get { return mFileStream; } set { mFileStream = value; } }
		public int Count { get { return mCount; } set { mCount = value; } }
		#endregion

		#region Methods
		public void Dispose()
		{
			((IDisposable)this).Dispose();
		}

		public string GetKey()
		{
			return this.FilePath;
		}

		public override string ToString()
		{
			return String.Format("{0}", this.FilePath);
		}
		#endregion

		#region Dispose

		protected virtual void Dispose(bool disposing, bool immediately)
		{
			lock (this)
			{
				// The flag, checked under the lock, makes repeated disposal a no-op.
				if (disposed)
					return;

				if (disposing)
				{
					if (FileStream != null)
						FileStream.Dispose();
				}

				disposed = true;
			}
		}

		void IDisposable.Dispose()
		{
			Dispose(true, false);
			GC.SuppressFinalize(this);
		}

		~LockedFile()
		{
			Dispose(false, false);
		}
		#endregion
	}
}
