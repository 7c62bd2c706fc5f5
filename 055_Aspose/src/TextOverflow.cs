/// <summary>
/// Three overflow behaviors numbered 0 to 2; Overflow at 0 is the unset value.
/// </summary>
internal enum TextOverflow {
	Overflow,
	Ellipsis,
	Clip
}
