/*
 * Records which files and directories exist under a path so that it can later be compared against.
 * The Path setter builds a FileSystemPathInfo, and Snapshot uses it to fill ExistingPaths and set
 * IsValid. The path constructor does both steps in one call.
 */
using Allabex.WCF.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.ApplicationUpdate
{
    [Serializable]
    public class FileSystemSnapshot
    {
        private string m_Path;

        public FileSystemSnapshot()
        {
            m_Path = "";
            ExistingPaths = new List<FileSystemPathInfo>();
            CreatedPaths = new List<FileSystemPathInfo>();
            ErrorPaths = new List<FileSystemPathInfo>();
        }

        public FileSystemSnapshot(string path)
            : this()
        {
            // Path must be set before Snapshot, because the setter is what creates PathInfo.
            Path = path;
            Snapshot();
        }

        public string Path {
            get {
                // Once Path has been set, the getter returns PathInfo.FullPath rather than the
                // string that was assigned; m_Path is only returned while PathInfo is null.
                if (PathInfo != null)
                    return PathInfo.FullPath;

                return m_Path;
            }   //get
            set {
                m_Path = value;

                PathInfo = new FileSystemPathInfo(m_Path);
            }   // set
        }   // Path

        public FileSystemPathInfo PathInfo {
            get;
            private set;
        }   // PathInfo

        public bool IsValid {
            get;
            set;
        }   // IsValid

        public List<FileSystemPathInfo> ExistingPaths {
            get;
            private set;
        }   // ExistingPaths

        public List<FileSystemPathInfo> CreatedPaths {
            get;
            private set;
        }   // CreatedPaths

        public List<FileSystemPathInfo> ErrorPaths {
            get;
            private set;
        }   // ErrorPaths

        public void Snapshot()
        {
            // After the parameterless constructor PathInfo is still null, so calling Snapshot
            // before assigning Path throws.
            if (PathInfo != null) {
                // Check is directory exists
                PathInfo.Refresh();

                if (PathInfo.Exists) {
                    // If it is directory, reading all files
                    if (PathInfo.IsFile) {
                        ExistingPaths.Add(PathInfo);
                    } else if (PathInfo.IsDirectory) {
                        // Getting all files
                        string[] filepaths = System.IO.Directory.GetFiles(PathInfo.FullPath, "*.*", System.IO.SearchOption.AllDirectories);

                        // The lists are appended to and never cleared, so a second Snapshot call
                        // adds every path a second time.
                        ExistingPaths.AddRange(filepaths.Select(file => new FileSystemPathInfo(file)));

                        // Getting all directories
                        string[] dirpaths = System.IO.Directory.GetDirectories(PathInfo.FullPath, "*.*", System.IO.SearchOption.AllDirectories);

                        // Directories are added after all files, both searched recursively.
                        ExistingPaths.AddRange(dirpaths.Select(dir => new FileSystemPathInfo(dir)));
                    }   // ELSE

                    IsValid = true;
                } else {
                    // A missing path only clears IsValid and leaves ExistingPaths as it was.
                    IsValid = false;
                }   // ELSE
            } else {
                throw new Exception("Не задан путь.");
            }   // ELSE
        }   // Snapshot
    }   // class FileSystemSnapshot
}   // namespace Allabex.ApplicationUpdate
