using System.ComponentModel;
using System.Drawing;

namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Event arguments for the event fired before the toolbar list is dropped down.
	/// </summary>
	public class BeforeToolbarListDropdownEventArgs : CancelEventArgs
	{
		#region Private Vars

		/// <summary>
		/// Only the constructor sets this; handlers can read it but cannot move the menu.
		/// </summary>
		private Point screenPoint;
		private bool showLockToolbarsMenuItem;
		private bool showCustomizeMenuItem;

		private ToolBase tool;

		private bool showQuickAccessToolbarAddRemoveMenuItem;
		private bool showQuickAccessToolbarPositionMenuItem;
		private bool showMinimizeRibbonMenuItem;
		private bool showToolbarMenuItems;

		#endregion // Private Vars

		#region ScreenPoint

		/// <summary>
		/// Gets the point that is used to position the menu (in screen coordinates).
		/// </summary>
		
		public Point ScreenPoint
		{
			get
			{
				return this.screenPoint;
			}
		}
		#endregion // ScreenPoint

		#region ShowCustomizeMenuItem

		/// <summary>
		/// Determines whether the built-in <b>Customize</b> menu item is displayed in the dropdown.  The default is <b>True</b>.
		/// </summary>
		/// <remarks>
		/// <p class="body">If <b>ShowCustomizeMenuItem</b> is set to <b>False</b> from the event handler then the Customize menu item will not be displayed in the dropdown list.</p>
		/// </remarks>
		public bool ShowCustomizeMenuItem
		{
			get
			{
				return this.showCustomizeMenuItem;
			}
			set
			{
				this.showCustomizeMenuItem = value;
			}
		}
		#endregion // ShowCustomizeMenuItem

		#region ShowLockToolbarsMenuItem

		/// <summary>
		/// Determines whether the built-in <b>Lock the Toolbars</b> menu item is displayed in the dropdown.  The default is <b>True</b>.
		/// </summary>
		/// <remarks>
		/// <p class="body">If <b>ShowLockToolbarsMenuItem</b> is set to <b>False</b> from the event handler then the <i>Lock the Toolbars</i> menu item will not be displayed in the dropdown list.</p>
		/// </remarks>
		public bool ShowLockToolbarsMenuItem
		{
			get
			{
				return this.showLockToolbarsMenuItem;
			}
			set
			{
				this.showLockToolbarsMenuItem = value;
			}
		}

		#endregion // ShowLockToolbarsMenuItem

		#region ShowToolbarMenuItems

		/// <summary>
		/// Determines whether the built-in <b>Show/Hide Toolbars</b> section/list of menu items is displayed in the dropdown.
		/// </summary>
		/// <remarks>
		/// <p class="body">If <b>ShowToolbarMenuItems</b> is set to <b>False</b> from the event handler then the <i>Show/Hide Toolbars</i> menu items will not be displayed in the dropdown list.</p>
		/// </remarks>
		public bool ShowToolbarMenuItems
		{
			get
			{
				return this.showToolbarMenuItems;
			}
			set
			{
				this.showToolbarMenuItems = value;
			}
		}

		#endregion // ShowToolbarMenuItems
		
		#region ShowQuickAccessToolbarAddRemoveMenuItem

		/// <summary>
		/// Determines whether the built-in <b>Add To / Remove From Quick Access Toolbar</b> menu item is displayed in the dropdown.
		/// </summary>
		/// <remarks>
		/// <p class="body">If <b>ShowQuickAccessToolbarAddRemoveMenuItem</b> is set to <b>False</b> from the event handler then the <i>Add To / Remove From Quick Access Toolbar</i> menu item will not be displayed in the dropdown list.</p>
		/// </remarks>
		public bool ShowQuickAccessToolbarAddRemoveMenuItem
		{
			get
			{
				return this.showQuickAccessToolbarAddRemoveMenuItem;
			}
			set
			{
				this.showQuickAccessToolbarAddRemoveMenuItem = value;
			}
		}
		#endregion // ShowQuickAccessToolbarAddRemoveMenuItem

		#region ShowQuickAccessToolbarPositionMenuItem

		/// <summary>
		/// Determines whether the built-in <b>Display Quick Access Toolbar Below/Above The Ribbon</b> menu item is displayed in the dropdown.
		/// </summary>
		/// <remarks>
		/// <p class="body">If <b>ShowQuickAccessToolbarPositionMenuItem</b> is set to <b>False</b> from the event handler then the <i>Display Quick Access Toolbar Below/Above The Ribbon</i> menu item will not be displayed in the dropdown list.</p>
		/// </remarks>
		public bool ShowQuickAccessToolbarPositionMenuItem
		{
			get
			{
				return this.showQuickAccessToolbarPositionMenuItem;
			}
			set
			{
				this.showQuickAccessToolbarPositionMenuItem = value;
			}
		}
		#endregion // ShowQuickAccessToolbarPositionMenuItem

		#region ShowMinimizeRibbonMenuItem

		/// <summary>
		/// Determines whether the built-in <b>Minimize/Restore The Ribbon</b> menu item is displayed in the dropdown.
		/// </summary>
		/// <remarks>
		/// <p class="body">If <b>ShowMinimizeRibbonMenuItem</b> is set to <b>False</b> from the event handler then the <i>Minimize/Restore The Ribbon</i> menu item will not be displayed in the dropdown list.</p>
		/// </remarks>
		public bool ShowMinimizeRibbonMenuItem
		{
			get
			{
				return this.showMinimizeRibbonMenuItem;
			}
			set
			{
				this.showMinimizeRibbonMenuItem = value;
			}
		}
		#endregion // ShowMinimizeRibbonMenuItem

		#region Tool
		
		/// <summary>
		/// Returns the tool associated with the dropdown, or null if there is none.
		/// </summary>
		public ToolBase Tool
		{
			get
			{
				return this.tool;
			}
		}
		#endregion // Tool

		/// <summary>
		/// Initializes a new instance of the <see cref="BeforeToolbarListDropdownEventArgs"/> class.
		/// </summary>
		/// <param name="screenPoint">Point that indicates where the popup list of menu items will be displayed.</param>
		public BeforeToolbarListDropdownEventArgs( Point screenPoint ) : this( screenPoint, null )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BeforeToolbarListDropdownEventArgs"/> class.
		/// </summary>
		/// <param name="screenPoint">Point that indicates where the popup list of menu items will be displayed.</param>
		/// <param name="tool">The tool about to be dropped down.</param>
		public BeforeToolbarListDropdownEventArgs( Point screenPoint, ToolBase tool )
		{
			this.screenPoint = screenPoint;
			// Only these two flags start true; the quick access, ribbon and toolbar list flags
			// stay false unless a handler turns them on.
			this.showCustomizeMenuItem = true;
			this.showLockToolbarsMenuItem = true;

			this.tool = tool;
		}
	}
}
