/// <summary>
/// Picture formats with fixed, sparse codes; Nil is 0, the unset value.
/// </summary>
internal enum PictureFormat {
	Nil = 0,
	Metafile8 = 8,
	ShapeFileNoData = 94,
	Bitmap = 99,
	Shape = 100,
	ShapeFile = 102
}
