/*
 * A mutable record describing one application file, covering its identity, version, checksum,
 * size, timestamp and two boolean flags.
 */
using System;

namespace Allabex.UpdateService.VMO
{
  public class AppFileInfo
  {
    public int Index { get; set; }
    public string RelativeName { get; set; }
    public string Version { get; set; }
    public string Checksum { get; set; }
    public string Attributes { get; set; }
    public long Size { get; set; }
    public DateTime LastWriteTime { get; set; }
    public bool Zip { get; set; }
    public bool Locked { get; set; }
  }
}
