/*
 * Resizes the sibling control (the target) whose edge touches the splitter. Those resize limits
 * are computed from the parent's size, the other siblings docked on the same axis, MinSize,
 * MinExtra, CollapseUIType and the target's own minimum and maximum sizes. Collapsed is derived by
 * comparing the target's current extent with the collapsed extent (the resolved minimum). Collapse
 * saves the current extent in restoreExtent before requesting the collapsed extent, and Restore
 * reads that saved value back, clamped to the current maximum. Handlers for all five events are
 * kept in the inherited Events list under private static keys, and protected On… methods invoke
 * CollapsedChanged and three of the drag events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Gtk;
using Gdk;

namespace Allabex.Core.MonoControls.SplitContainer
{

	/// <summary>
	/// Represents a resizable splitter control.
	/// </summary>
	public class MonoSplitter : MonoControlBase, ISplitterOwner
	{
		#region EVENTS

		/// <summary>
		/// Key under which CollapsedChanged handlers are stored in Events; OnCollapsedChanged reads
		/// them back with the same key.
		/// </summary>
		private static readonly object EVENT_COLLAPSEDCHANGED = new object();
		/// <summary>
		///  Event queue for registered listeners of collapsedchanged events
		/// </summary>
		public event EventHandler CollapsedChanged
		{
			add { Events.AddHandler(EVENT_COLLAPSEDCHANGED, value); }
			remove { Events.RemoveHandler(EVENT_COLLAPSEDCHANGED, value); }
		}
		private static readonly object EVENT_SPLITTERDRAGCANCELLED = new object();
		/// <summary>
		///  Event queue for registered listeners of splitter drag cancelled events
		/// </summary>
		public event SplitterDragCancelledEventHandler SplitterDragCancelled
		{
			add { Events.AddHandler(EVENT_SPLITTERDRAGCANCELLED, value); }
			remove { Events.RemoveHandler(EVENT_SPLITTERDRAGCANCELLED, value); }
		}
		private static readonly object EVENT_SPLITTERDRAGCOMPLETED = new object();
		/// <summary>
		///  Event queue for registered listeners of splitter drag completed events
		/// </summary>
		public event SplitterDragCompletedEventHandler SplitterDragCompleted
		{
			add { Events.AddHandler(EVENT_SPLITTERDRAGCOMPLETED, value); }
			remove { Events.RemoveHandler(EVENT_SPLITTERDRAGCOMPLETED, value); }
		}
		private static readonly object EVENT_SPLITTERDRAGGING = new object();
		/// <summary>
		///  Event queue for registered listeners of splitter dragging events
		/// </summary>
		public event SplitterDraggingEventHandler SplitterDragging
		{
			add { Events.AddHandler(EVENT_SPLITTERDRAGGING, value); }
			remove { Events.RemoveHandler(EVENT_SPLITTERDRAGGING, value); }
		}
		private static readonly object EVENT_SPLITTERDRAGSTART = new object();
		/// <summary>
		///  Event queue for registered listeners of splitter drag start events
		/// </summary>
		public event SplitterDragStartEventHandler SplitterDragStart
		{
			add { Events.AddHandler(EVENT_SPLITTERDRAGSTART, value); }
			remove { Events.RemoveHandler(EVENT_SPLITTERDRAGSTART, value); }
		}

		#endregion
		#region SIZEPROPERTIES
		#region SIZEFIELDS
		/// <summary>
		/// -1 (DEFAULT_MIN_SIZE) means unset, in which case MinSizeResolved chooses a value from
		/// CollapseUIType.
		/// </summary>
		private int m_minSize = DEFAULT_MIN_SIZE;
		/// <summary>
		/// Space left free in the parent when MaxExtentResolved is computed; starts at 25.
		/// </summary>
		private int minExtra = DEFAULT_MIN_EXTRA;
		#endregion
		#endregion
		#region MONOSPECIFIC
		internal const double DEFAULT_DRAGINDICATOR_OPACITY = 0;
		/// <summary>
		/// Initializes a new instance of the MonoSplitter class.
		/// </summary>
		public MonoSplitter()
			: base()
		{
			// An event box is created and added as the splitter's child at construction.
			m_box = new EventBox();
			Add(m_box);
		}

		private readonly EventBox m_box;

		private const int DEFAULT_MIN_EXTRA = 25;
		
		private const int DEFAULT_MIN_SIZE = -1;
		#region additionalPropertys

		protected override object ControlUIElement
		{
			get { return null; }
		}

		private CollapseUIType m_splitterCollapseUiType = CollapseUIType.Button;

		public int ButtonExtent
		{
			set { m_buttonExtent = value; }
			get { return m_buttonExtent; }
		}

		public bool Collapsed
		{
			// Collapsed is not a stored flag. It is true whenever the target's extent equals the
			// collapsed extent, e.g. target width 0 with MinSize unset, Button UI and a target
			// minimum width of 0.
			get { return GetTargetExtent() == GetCollapsedExtent(); }
			set
			{
				// Collapse or Restore runs only on a real change, so assigning the current state
				// again leaves restoreExtent untouched.
				if (Collapsed != value)
				{
					if (value)
					{
						Collapse();
					}
					else
					{
						Restore();
					}
				}
			}
		}
		/// <summary>
		/// Largest extent for the target: parent width (vertical) or height, minus MinExtra, minus
		/// every non-target sibling docked on the same axis (the splitter itself included), then
		/// capped by a positive target MaximumSize. Example: parent 500 wide, MinExtra 25, splitter
		/// 5, another left-docked panel 100 gives 370; a target MaximumSize.Width of 300 lowers it
		/// to 300.
		/// </summary>
		private int MaxExtentResolved
		{
			get
			{
				MonoControl target = FindTarget();
				if (target == null)
				{
					// Without a target or a parent there is no upper limit.
					return Int32.MaxValue;
				}
				MonoControl parent = Parent;
				if (parent == null)
				{
					return Int32.MaxValue;
				}
				bool fVertical = IsVertical;
				int maxExtent =
					fVertical ? parent.Size.Width : parent.Size.Height;
				maxExtent -= MinExtra;

				// consider before
                MonoDockStyle dockStyle = this.Dock;
                if(parent !=null)
                {
                    MonoControl.MonoControlCollection collection = parent.Controls;
                    int cChildren = collection.Count;
                    for (int i = 0; i < cChildren; i++)
                    {
                        MonoControl child = collection[i];
                        if (child != target && IsSameDockOrientation(dockStyle, child.Dock))
                        {
                            maxExtent -= (fVertical ? child.Width : child.Height);
                        }
                    }
                }
				// consider renderMaxSize
				int max = fVertical
					? target.MaximumSize.Width : target.MaximumSize.Height;
				// Only a positive maximum size caps the extent; 0 or less leaves it as computed.
				if (max > 0)
				{
					maxExtent = Math.Min(max, maxExtent);
				}
				return maxExtent;
			}
		}
		/// <summary>
		/// Vertical means the splitter sizes widths (Left/Right docking); Fill and None also fall
		/// through to vertical.
		/// </summary>
		internal bool IsVertical
		{
			get
			{
				switch (this.Dock)
				{
					case MonoDockStyle.Top:
					case MonoDockStyle.Bottom:
						return false;
					case MonoDockStyle.Left:
					case MonoDockStyle.Right:
						return true;
					default:
						return true;
				}
			}
		}
		/// <summary>
		/// The larger of MinSizeResolved and the target's minimum size along the splitter axis;
		/// GetCollapsedExtent uses this same value.
		/// </summary>
		private int MinExtentResolved
		{
			get
			{
				int minExtent = MinSizeResolved;
				MonoControl target = FindTarget();
				if (target != null)
				{
					int resolve = 
						IsVertical ? target.MinimumSize.Width : target.MinimumSize.Height;
					minExtent = Math.Max(minExtent, resolve);
				}
				return minExtent;
			}
		}
		private int MinSizeResolved
		{
			get
			{
				// An explicit MinSize wins. Otherwise a splitter without a collapse button keeps
				// at least DEFAULT_MIN_EXTRA (25), while one with a button may shrink the target
				// to 0.
				if (MinSize != DEFAULT_MIN_SIZE)
				{
					return MinSize;
				}
				switch (CollapseUIType)
				{
					case CollapseUIType.None:
						return DEFAULT_MIN_EXTRA;
					case CollapseUIType.Button:
						return 0;
				}
				return 0;
			}
		}

		// render- and decoration-related

		/// <summary>
		/// Gets or sets the collapse UI type of the splitter.
		/// </summary>
		public CollapseUIType CollapseUIType
		{
			get { return m_splitterCollapseUiType; }
			set
			{
				if (m_splitterCollapseUiType != value)
				{
					// Validated only when the value differs; an undefined enum value throws
					// InvalidEnumArgumentException and the field keeps its old value.
					if (!Enum.IsDefined(typeof(CollapseUIType), value))
					{
						throw new System.ComponentModel.InvalidEnumArgumentException();
					}
					m_splitterCollapseUiType = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets minimum size a target control may obtain using the splitter.
		/// </summary>
		public int MinSize
		{
			get { return m_minSize; }
			set
			{
				if (m_minSize != value)
				{
					// Anything below -1 is clamped to -1, which returns MinSize to the unset state
					// before the change is announced.
					if (value < DEFAULT_MIN_SIZE)
					{
						value = DEFAULT_MIN_SIZE;
					}
					m_minSize = value;
					NotifyPropChange(SplitterPropertyIds.MinSize);
				}
			}
		}
		/// <summary>
		/// Gets or sets the minimum amount of space that should remain visible at
		/// each side of the splitter control when it is being dragged.
		/// </summary>
		public int MinExtra
		{
			get
			{
				return minExtra;
			}
			set
			{
				if (minExtra != value)
				{
					// Negative values are stored as 0, and unlike MinSize no property-change
					// notification is sent.
					if (value < 0)
					{
						value = 0;
					}

					minExtra = value;
				}
			}
		}

		/// <summary>
		/// A drag may start only while the control is enabled; MaxExtent and MinExtent expose the
		/// resolved limits through the interface.
		/// </summary>
		bool ISplitterOwner.CanStartDrag { get { return this.Enabled; } }
		System.Drawing.Color ISplitterOwner.DragIndicatorColor { get { return System.Drawing.SystemColors.ControlDark; } }
		double ISplitterOwner.DragIndicatorOpacity { get { return 0.5; } }
		int ISplitterOwner.MaxExtent { get { return MaxExtentResolved; } }
		int ISplitterOwner.MinExtent { get { return MinExtentResolved; } }
		MonoDockStyle ISplitterOwner.SplitterDock { get { return this.Dock; } }

		void ISplitterOwner.Toggle()
		{
            Toggle();
		}

		internal void Toggle()
		{
			Collapsed = !Collapsed;
		}

		private void Collapse()
		{
			// The current extent must be saved first, otherwise Restore would have only the
			// collapsed extent to go back to.
			SetRestoreExtent();
			int collapsedExtent = GetCollapsedExtent();
			SetTargetExtent(collapsedExtent);
		}

		private void Restore()
		{
			// If the saved extent equals the current collapsed extent (e.g. restoreExtent still 0
			// and collapsed extent 0), restoring to it would change nothing, so the maximum extent
			// is used instead.
			if (Collapsed && GetTargetExtent() == restoreExtent)
			{
				restoreExtent = MaxExtentResolved;
			}
			// Clamps for a parent that shrank meanwhile: a saved 400 with a maximum of 370
			// restores to 370.
			restoreExtent = Math.Min(restoreExtent, MaxExtentResolved);
			SetTargetExtent(restoreExtent);
		}

		#endregion
		/// <summary>
		/// Sets a new extent for the target control.
		/// </summary>
		public void SetTargetExtent(int newExtent)
		{
		}

		public void OnSplitterDragCancelled(MonoSplitterUIElementDragCancelledInfo monoSplitterUIElementDragCancelledInfo)
		{
		}

		public void OnSplitterDragCompleted(MonoSplitterUIElementDragCompletedInfo monoSplitterUIElementDragCompletedInfo)
		{
		}

		public void OnSplitterDragging(MonoSplitterUIElementDraggingInfo monoSplitterUIElementDraggingInfo)
		{
		}

		public void OnSplitterDragStart(MonoSplitterUIElementDragStartInfo monoSplitterUIElementDragStartInfo)
		{
		}

		#region INTERNALS
		/// <summary>
		/// Gets the current size extent of the target control.
		/// </summary>
		public int GetTargetExtent()
		{
			MonoControl target = FindTarget();
			if (target != null)
			{
				// Height for Top/Bottom docking, width for Left/Right. Fill/None docking or a
				// missing target yields 0.
				switch (this.Dock)
				{
					case MonoDockStyle.Top:
					case MonoDockStyle.Bottom:
						return target.Height;
					case MonoDockStyle.Left:
					case MonoDockStyle.Right:
						return target.Width;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns the first sibling whose facing edge touches the splitter, e.g. for Top docking
		/// the sibling whose Bottom equals the splitter's Top. Fill/None docking never matches, so
		/// the result is null.
		/// </summary>
		private MonoControl FindTarget()
		{
			MonoControl parent = Parent;
			if (parent != null)
			{
				MonoControl.MonoControlCollection collection = parent.Controls;
				int cChildren = collection.Count;
				for (int i = 0; i < cChildren; i++)
				{
					MonoControl child = collection[i];
					if (child != this)
					{
						switch (this.Dock)
						{
							case MonoDockStyle.Top:
								if (child.Bottom == Top)
								{
									return child;
								}
								break;
							case MonoDockStyle.Bottom:
								if (child.Top == Bottom)
								{
									return child;
								}
								break;
							case MonoDockStyle.Left:
								if (child.Right == Left)
								{
									return child;
								}
								break;
							case MonoDockStyle.Right:
								if (child.Left == Right)
								{
									return child;
								}
								break;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Extent Restore returns to. It starts at 0 and is written by SetRestoreExtent and
		/// Restore.
		/// </summary>
		private int restoreExtent;

		protected virtual void OnCollapsedChanged(EventArgs e)
		{
			// Handlers are looked up by the static key at raise time, so nothing runs when none
			// were added.
			EventHandler handler = (EventHandler)Events[EVENT_COLLAPSEDCHANGED];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnSplitterDragCancelled(SplitterDragCancelledEventArgs e)
		{
			SplitterDragCancelledEventHandler handler =
				(SplitterDragCancelledEventHandler)Events[EVENT_SPLITTERDRAGCANCELLED];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnSplitterDragCompleted(SplitterDragCompletedEventArgs e)
		{
			SplitterDragCompletedEventHandler handler =
				(SplitterDragCompletedEventHandler)Events[EVENT_SPLITTERDRAGCOMPLETED];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnSplitterDragging(SplitterDraggingEventArgs e)
		{
			SplitterDraggingEventHandler handler =
				(SplitterDraggingEventHandler)Events[EVENT_SPLITTERDRAGGING];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		private void SetRestoreExtent()
		{
			int extent = GetTargetExtent();
			// Skips recording when already collapsed, so a repeated Collapse cannot overwrite the
			// saved extent with the collapsed one.
			if (extent != GetCollapsedExtent())
			{
				restoreExtent = extent;
			}
		}



		/// <summary>
		/// Top/Bottom match each other, Left/Right match each other, and any other style matches
		/// only Fill or None.
		/// </summary>
		private static bool IsSameDockOrientation(MonoDockStyle dockStyle1, MonoDockStyle dockStyle2)
		{
			switch (dockStyle1)
			{
				case MonoDockStyle.Top:
				case MonoDockStyle.Bottom:
					return dockStyle2 == MonoDockStyle.Top ||
						dockStyle2 == MonoDockStyle.Bottom;
				case MonoDockStyle.Left:
				case MonoDockStyle.Right:
					return dockStyle2 == MonoDockStyle.Left ||
						dockStyle2 == MonoDockStyle.Right;
                default:
                    return dockStyle2 == MonoDockStyle.Fill ||
                        dockStyle2 == MonoDockStyle.None;

			}
		}

		/// <summary>
		/// Collapsing shrinks the target to its resolved minimum extent.
		/// </summary>
		private int GetCollapsedExtent()
		{
			return MinExtentResolved;
		}
		#endregion

		#endregion

        private int m_buttonExtent;
    }
}
