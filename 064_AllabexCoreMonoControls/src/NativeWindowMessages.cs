namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Hit-test codes of the parts of a window.
	/// </summary>
	internal static class NativeWindowMessages
	{
		/// <summary>
		/// The client area of a window.
		/// </summary>
		public const int HTCLIENT = 1;
	}
}
