/// <summary>
/// Three size levels numbered 0 to 2; unset values read as Small.
/// </summary>
internal enum SizeLevel {
	Small,
	Medium,
	Large
}
