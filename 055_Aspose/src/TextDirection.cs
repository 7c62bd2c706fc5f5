/// <summary>
/// Two embedding directions; EmbedLtr at 0 is the unset value.
/// </summary>
internal enum TextDirection {
	EmbedLtr,
	EmbedRtl
}
