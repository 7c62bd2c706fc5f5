/*
 * Places the children one after another along the container's flow direction and wraps to a new
 * line when needed; the direction and the wrap setting come from the container's property store.
 * Layout walks the children in order and tracks an offset along the current line and an offset
 * across lines. It moves the children but never resizes them. It returns false, so the parent is
 * not asked to lay out again.
 */
using System.Drawing;
using Allabex.Core.MonoControls.Binding;

namespace Allabex.Core.MonoControls.Layout
{
	/// <summary>
	/// Places the children one after the other in the flow direction, wrapping to a new row (or
	/// column) at the edge of the container when WrapContents is on.
	/// </summary>
	internal class MonoFlowLayout : MonoLayoutEngine
	{
		internal static readonly MonoFlowLayout Instance = new MonoFlowLayout();

		private static readonly int PropFlowDirection = MonoPropertyStore.CreateKey();
		private static readonly int PropWrapContents = MonoPropertyStore.CreateKey();

		private MonoFlowLayout()
		{
		}

		internal static MonoFlowDirection GetFlowDirection(IMonoArrangedElement container)
		{
			return (MonoFlowDirection)container.Properties.GetInteger(PropFlowDirection);
		}

		internal static void SetFlowDirection(IMonoArrangedElement container, MonoFlowDirection value)
		{
			container.Properties.SetInteger(PropFlowDirection, (int)value);
			// Changing the setting starts a layout pass of the container itself, naming the
			// property as the cause.
			container.PerformLayout(container, MonoPropertyNames.FlowDirection);
		}

		internal static bool GetWrapContents(IMonoArrangedElement container)
		{
			// Stored inverted, so a container that never set it wraps.
			return container.Properties.GetInteger(PropWrapContents) == 0;
		}

		internal static void SetWrapContents(IMonoArrangedElement container, bool value)
		{
			container.Properties.SetInteger(PropWrapContents, value ? 0 : 1);
			container.PerformLayout(container, MonoPropertyNames.WrapContents);
		}

		public override bool Layout(object container, MonoLayoutEventArgs layoutEventArgs)
		{
			IMonoArrangedElement owner = this.CastToArrangedElement(container);
			MonoFlowDirection direction = GetFlowDirection(owner);
			bool wrap = GetWrapContents(owner);
			// Horizontal flows measure a line by widths and wrap at the area's width; vertical
			// flows use heights.
			bool horizontal = direction == MonoFlowDirection.LeftToRight || direction == MonoFlowDirection.RightToLeft;
			Rectangle area = owner.DisplayRectangle;

			// along is where the next child starts on the current line, across is how far the
			// current line is from the area's start edge, and lineExtent is the thickest child so
			// far, which is the step to the next line.
			int along = 0;
			int across = 0;
			int lineExtent = 0;

			foreach (IMonoArrangedElement child in owner.Children)
			{
				if (!child.ParticipatesInLayout)
					continue;

				Size size = child.Bounds.Size;
				int childAlong = horizontal ? size.Width : size.Height;
				int childAcross = horizontal ? size.Height : size.Width;
				int limit = horizontal ? area.Width : area.Height;

				// The along > 0 check makes a child longer than the area sit alone on its own
				// line. Example: area width 100 with children 60 and 50 wide; the second finds
				// 60+50 > 100, so along resets and across grows by the first line's height.
				if (wrap && along > 0 && along + childAlong > limit)
				{
					along = 0;
					across += lineExtent;
					lineExtent = 0;
				}

				Point location;
				switch (direction)
				{
					case MonoFlowDirection.RightToLeft:
						// Right-to-left and bottom-up count from the far edge and subtract the
						// child's own size.
						location = new Point(area.Right - along - size.Width, area.Top + across);
						break;
					case MonoFlowDirection.TopDown:
						location = new Point(area.Left + across, area.Top + along);
						break;
					case MonoFlowDirection.BottomUp:
						location = new Point(area.Left + across, area.Bottom - along - size.Height);
						break;
					default:
						location = new Point(area.Left + along, area.Top + across);
						break;
				}

				// Only the location is specified, so each child keeps its current size.
				child.SetBounds(new Rectangle(location, size), MonoBoundsSpecified.Location);

				along += childAlong;
				if (childAcross > lineExtent)
					lineExtent = childAcross;
			}

			return false;
		}
	}
}
