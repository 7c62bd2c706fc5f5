/// <summary>
/// Compression levels 0 to 9 with aliases that share values: None is Level0, BestSpeed is Level1,
/// Default is Level6, and BestCompression is Level9.
/// </summary>
[PortingNote("For ZIP on Java we use a completely different implementation.")]
[CppPortingNote("For ZIP on C++ we use a completely different implementation.")]
internal enum CompressionLevel {
	None = 0,
	Level0 = 0,
	BestSpeed = 1,
	Level1 = 1,
	Level2 = 2,
	Level3 = 3,
	Level4 = 4,
	Level5 = 5,
	Default = 6,
	Level6 = 6,
	Level7 = 7,
	Level8 = 8,
	BestCompression = 9,
	Level9 = 9
}
