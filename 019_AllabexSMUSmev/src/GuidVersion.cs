namespace Allabex.SMU.Smev {
  /// <summary>
  /// Version values for generated GUIDs.
  /// </summary>
  public enum GuidVersion {
    /// <summary>
    /// Each value is the GUID version number, 1 through 4.
    /// </summary>
    TimeBased = 0x1,
    Reserved = 0x2,
    NameBased = 0x3,
    Random = 0x4
  }
}
