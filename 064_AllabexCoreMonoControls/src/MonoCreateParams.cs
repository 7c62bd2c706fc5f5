namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The window creation settings of a control (kept for the controls that read or adjust
	/// them; GTK creates the windows).
	/// </summary>
	public class MonoCreateParams
	{
		public string Caption { get; set; }
		public string ClassName { get; set; }
		public int ClassStyle { get; set; }
		public int ExStyle { get; set; }
		public int Style { get; set; }
		public int X { get; set; }
		public int Y { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public object Param { get; set; }
		public System.IntPtr Parent { get; set; }
	}
}
