/// <summary>
/// Callback given an entry's position, size and name that returns a bool.
/// </summary>
[CppPortingNote("For ZIP on C++ we use a completely different implementation.")]
[PortingNote("For ZIP on Java we use a completely different implementation.")]
internal delegate bool ZipEntryPredicate(long position, long size, string entryName);
