/// <summary>
/// Three shape kinds numbered 0 to 2; unset values read as Shape.
/// </summary>
internal enum ShapeKind2 {
	Shape,
	Circle,
	Rectangle
}
