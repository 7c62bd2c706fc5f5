/*
 * Delegate signatures for several kinds of event: mouse clicks, button pushes and drop-downs,
 * cancellable re-drop-downs, node selection, and a pane that is closing or has closed.
 */
using System;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.Controls
{
	public delegate void MouseClickHandler(object sender, EventArgs e);
	public delegate void PushButtonHandler();
	public delegate void DropDownHandler();
	public delegate void ReDropDownCancelEventHandler(object sender,ReDropDownCancelEventArgs e);

	public delegate void NodeSelectEventHandler();

	public delegate void PaneClosingEventHandler(object sender, PaneClosingEventArgs e);
	public delegate void PaneClosedEventHandler(object sender, PaneClosedEventArgs e);
}
