/*
 * A serializable record for one application version, holding a version string, a file count and a
 * total size in plain backing fields.
 */
using System;

namespace Allabex.UpdateService.JSO
{
  [Serializable]
  public class AppVersionInfo
  {
    private string _version;
    private int _filesCount;
    private long _totalSize;

    public string Version
    {
      get { return _version; }
      set { _version = value; }
    }

    public int FilesCount
    {
      get { return _filesCount; }
      set { _filesCount = value; }
    }

    public long TotalSize
    {
      get { return _totalSize; }
      set { _totalSize = value; }
    }
  }
}
