/*
 * Keeps files open for reading, one stream per path, with a reference count so that several
 * callers can hold the same file. Because File.OpenRead shares a file only for reading, an open
 * stream keeps writers out until it is closed. LockFile finds or opens the entry under SyncRoot
 * and increments Count, and UnlockFile decrements it and disposes and removes the entry once it
 * drops to zero. Disposing the collection disposes every held stream.
 */
using System;
using System.IO;

namespace Allabex.UpdateService.Adapters
{
    public sealed class LockedFileStream : IDisposable
    {
        private bool disposed = false;

        public LockedFileStream(string filePath)
        {
            Stream = File.OpenRead(filePath);
            LockTime = DateTime.Now;
        }

        public string FilePath => Stream.Name;
        public FileStream Stream { get; private set; }
        public DateTime LockTime { get; private set; }
        /// <summary>
        /// Number of outstanding LockFile calls; only the collection changes it.
        /// </summary>
        public int Count { get; set; }

        public string GetKey() => FilePath;
        public override string ToString() => string.Format("{0}", FilePath);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposed) return;

            lock (this)
            {
                // Checked again inside the lock so that two concurrent Dispose calls close the
                // stream only once.
                if (disposed) return;

                if (disposing)
                {
                    if (Stream != null) Stream.Dispose();
                }

                disposed = true;
            }
        }

        ~LockedFileStream()
        {
            // Runs with disposing false, so the stream is left to its own finalizer.
            Dispose(false);
        }
    }

    public sealed class LockedFileStreamCollection : Allabex.WCF.Common.MultiThreading.ThreadSafeStringIgnoreCaseKeyedCollection<LockedFileStream>, IDisposable
    {
        public LockedFileStreamCollection()
        {
        }

        public LockedFileStream LockFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) throw new ArgumentException(nameof(filePath));

            lock (SyncRoot)
            {
                // A null result means no entry exists for this path yet, so a new stream is opened
                // and added.
                LockedFileStream file = this[filePath];
                if (file is null)
                {
                    file = new LockedFileStream(filePath);
                    Items.Add(file);
                }

                // Two LockFile calls on one path give Count 2; the first UnlockFile leaves 1 and
                // the file stays open, the second reaches 0, closing and removing it.
                file.Count++;
                return file;
            }
        }

        public void UnlockFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) throw new ArgumentException(nameof(filePath));

            LockedFileStream file = this[filePath];
            if (file != null) UnlockFile(file);
        }

        public void UnlockFile(LockedFileStream file)
        {
            if (file is null) throw new ArgumentNullException(nameof(file));

            lock (SyncRoot)
            {
                if (Items.Contains(file))
                {
                    file.Count--;
                    if (!(file.Count > 0))
                    {
                        file.Dispose();
                        Items.Remove(file);
                    }
                }
            }
        }

        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposed) return;

            lock (this)
            {
                if (disposed) return;

                if (disposing)
                {
                    foreach (var item in this)
                    {
                        item.Dispose();
                    }
                }

                disposed = true;
            }
        }

        ~LockedFileStreamCollection()
        {
            Dispose(false);
        }
    }
}
