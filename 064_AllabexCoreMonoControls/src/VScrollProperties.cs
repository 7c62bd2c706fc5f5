namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The settings of the vertical scroll bar of a scrollable control.
	/// </summary>
	public class VScrollProperties : ScrollProperties
	{
		public VScrollProperties(ScrollableControl container)
			: base(container)
		{
		}

		internal override int PageSize
		{
			get { return this.ParentControl.ClientRectangle.Height; }
		}

		internal override int Orientation
		{
			get { return 1; }
		}

		internal override int HorizontalDisplayPosition
		{
			get { return this.ParentControl.DisplayRectangle.X; }
		}

		internal override int VerticalDisplayPosition
		{
			get { return -this.value; }
		}
	}
}
