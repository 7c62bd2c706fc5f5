/*
 * Gives an explorer bar group a close option: the constructor decides once whether its main button
 * shows a close button, and AllowClose starts true.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
	public class ClosableExplorerBarGroup : MonoExplorerBarGroup
	{
		#region Scratchpad

		private bool m_clossable;
		public bool Closable
		{
			get { return m_clossable; }
			private set
			{
				// Only a real change reaches the button.
				if (value != m_clossable)
				{
					m_clossable = value;
					MainButton.ShowCloseButton = value;
				}
			}
		}

		private bool m_allowClose;
		public bool AllowClose
		{
			get { return m_allowClose; }
			set { m_allowClose = value; }
		}

		public ClosableExplorerBarGroup(bool closable)
		{
			Closable = closable;
			AllowClose = true;
		}
		#endregion
	}
}
