/// <summary>
/// Two modes, Compress at 0 and Decompress at 1; unset values read as Compress.
/// </summary>
[PortingNote("Using java zip instead.")]
internal enum CompressionMode {
	Compress,
	Decompress
}
