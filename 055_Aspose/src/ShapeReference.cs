/*
 * Pairs a ColorValue descriptor with an integer index and holds no other logic.
 */
using System;

	internal sealed class ShapeReference
	{
		public ShapeReference()
		{
		}

		internal ColorValue Descriptor;

		internal int Index;
	}
