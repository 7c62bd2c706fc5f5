/*
 * A button tool. Its widget is built on first access as a visible ButtonToolWidget, and its
 * resolved width is that widget's requested width.
 */
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoControls.ToolBar
{
	public class ButtonTool: ToolBase
	{
		private ToolWidget m_widget;
		
		internal override ToolWidget Widget
		{
			get
			{
				return m_widget ?? (m_widget = new ButtonToolWidget(this) { Visible = true });
			}
		}

		public ButtonTool(string key)
			: base(key)
		{ }

		#region WidthResolved

		public override int WidthResolved
		{
			get { return Widget.WidthRequest; }
		}

		#endregion WidthResolved
	}
}
