/*
 * Keeps a case-insensitive, reference-counted set of LockedFile entries keyed by path, so several
 * users of one file share a single LockedFile. LockFile creates the entry on the first request and
 * raises its count; each UnlockFile lowers it, and at zero the entry is disposed and removed.
 * Disposing the collection disposes every entry still present. Count changes and membership
 * changes happen under a lock on the instance.
 */
using System;
using System.IO;

using Allabex.WCF.Common.Synchronization;

namespace Allabex.WCF.UpdateService
{
    [Serializable]
    public sealed class LockedFileCollection : ThreadSafeStringIgnoreCaseKeyedCollection<LockedFile>, IDisposable
    {
        /// <summary>
        /// был ли объект уже закрыт
        /// </summary>
        private bool disposed = false;

        public LockedFileCollection()
        {
        }

        /// <summary>
        /// блокируем работу с указанным файлом
        /// </summary>
        /// <param name="filePath">путь к файлу</param>
        /// <returns></returns>
        public LockedFile LockFile(string filePath)
        {
            // A path with no file on disk returns null and creates no entry, so callers must check
            // the result.
            if (File.Exists(filePath))
            {
                lock (this)
                {
                    // The code expects the indexer to give null for a path that has no entry yet.
                    LockedFile lockedFile = base[filePath];
                    if (lockedFile == null)
                    {
                        lockedFile = new LockedFile(filePath);
                        Add(lockedFile);
                    }
                    // Example: two LockFile calls on one path give Count 2; the entry survives the
                    // first UnlockFile and is disposed and removed on the second.
                    lockedFile.Count++;
                    return lockedFile;
                }
            }
            else
                return null;
        }
        /// <summary>
        /// разблокируем работу с указанным файлом
        /// </summary>
        /// <param name="filePath">путь к файлу</param>
        public void UnlockFile(string filePath)
        {
            UnlockFile(base[filePath]);
        }
        /// <summary>
        /// разблокируем работу с указанным файлом
        /// </summary>
        /// <param name="file"></param>
        public void UnlockFile(LockedFile file)
        {
            lock (this)
            {
                // The Contains check turns an unlock of an entry already removed into a no-op, so
                // extra unlocks cannot push a count below zero.
                if (file != null && Contains(file))
                {
                    file.Count--;
                    if (file.Count <= 0)
                    {
                        file.Dispose();
                        Remove(file);
                    }
                }
            }
        }


        public void Dispose()
        {
            ((IDisposable)this).Dispose();
        }
        private void Dispose(bool disposing, bool immediately)
        {
            lock (this)
            {
                if (disposed) return;
                // Only an explicit Dispose touches the entries; on the finalizer path they may
                // already be finalized, so only the flag is set.
                if (disposing)
                {
                    foreach (LockedFile file in this)
                    {
                        file.Dispose();
                    }
                }
                disposed = true;
            }
        }
        void IDisposable.Dispose()
        {
            Dispose(true, false);
            GC.SuppressFinalize(this);
        }
        ~LockedFileCollection()
        {
            Dispose(false, false);
        }
    }
}
