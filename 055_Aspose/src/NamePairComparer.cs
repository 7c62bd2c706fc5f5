/// <summary>
/// Callback signature that compares two strings and reports the outcome as a bool.
/// </summary>
[PortingNote("For ZIP on Java we use a completely different implementation.")]
[CppPortingNote("For ZIP on C++ we use a completely different implementation.")]
internal delegate bool NamePairComparer(string first, string second);
