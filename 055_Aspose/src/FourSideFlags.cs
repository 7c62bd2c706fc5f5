	/// <summary>
	/// Holds one FlagHolder for each side (left, right, top and bottom), each created along with
	/// the object.
	/// </summary>
	internal sealed class FourSideFlags
	{
		public FourSideFlags()
		{
		}

		internal FlagHolder LeftFlags = new FlagHolder();

		internal FlagHolder RightFlags = new FlagHolder();

		internal FlagHolder TopFlags = new FlagHolder();

		internal FlagHolder BottomFlags = new FlagHolder();
	}
