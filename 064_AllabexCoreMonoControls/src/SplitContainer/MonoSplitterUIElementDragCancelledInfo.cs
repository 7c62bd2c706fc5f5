/*
 * Event argument types for splitter drag events. The base class carries the target control and the
 * splitter orientation. The in-progress base adds the mouse location, the target's original extent
 * and the allowed minimum and maximum. Start and Cancelled carry only base data, and Completed
 * carries the in-progress data. Dragging also exposes a writable NewTargetExtent that clamps to
 * the bounds, so a handler can adjust the proposed extent.
 */
using System;

namespace Allabex.Core.MonoControls.SplitContainer
{
    public class SplitterDragCancelledEventArgs : SplitterDragEventArgsBase
    {
        public SplitterDragCancelledEventArgs(MonoControl targetControl, MonoOrientation orienation)
            : base(targetControl, orienation)
        {
        }
    }

    public class SplitterDragCompletedEventArgs : SplitterDragInProgressEventArgsBase
    {
        public SplitterDragCompletedEventArgs(MonoControl targetControl, MonoOrientation splitterOrientation, System.Drawing.Point mouseLocation,
           int originalTargetExtent, int minTargetExtent, int maxTargetExtent)
            : base(targetControl, splitterOrientation, mouseLocation, originalTargetExtent,
                   minTargetExtent, maxTargetExtent)
        {
        }
    }

    /// <summary>
    /// Data for drag stages that have a pointer position: the extent the target had when the drag
    /// began and the bounds any new extent must stay within.
    /// </summary>
    public abstract class SplitterDragInProgressEventArgsBase : SplitterDragEventArgsBase
    {
        public SplitterDragInProgressEventArgsBase(MonoControl  targetControl, MonoOrientation splitterOrientation, System.Drawing.Point mouseLocation,
            int originalTargetExtent, int minTargetExtent, int maxTargetExtent)
            : base(targetControl, splitterOrientation)
        {
            this.mouseLocation = mouseLocation;
            this.originalTargetExtent = originalTargetExtent;
            this.minTargetExtent = minTargetExtent;
            this.maxTargetExtent = maxTargetExtent;
        }


        public int MaxTargetExtent
        {
            get
            {
                return maxTargetExtent;
            }
        }

        public int MinTargetExtent
        {
            get
            {
                return minTargetExtent;
            }
        }

        public System.Drawing.Point MouseLocation
        {
            get
            {
                return mouseLocation;
            }
        }

        public int OriginalTargetExtent
        {
            get
            {
                return originalTargetExtent;
            }
        }

        private int maxTargetExtent;
        private int minTargetExtent;
        private System.Drawing.Point mouseLocation;
        private int originalTargetExtent;
    }

    /// <summary>
    /// Root of the drag arguments; both values are set once in the constructor and exposed
    /// read-only.
    /// </summary>
    public abstract class SplitterDragEventArgsBase : System.EventArgs
    {
        public SplitterDragEventArgsBase(MonoControl targetControl, MonoOrientation orientation)
        {
            this.targetControl = targetControl;
            this.splitterOrientation = orientation;
        }

        public MonoOrientation SplitterOrientation
        {
            get
            {
                return splitterOrientation;
            }
        }

        public MonoControl TargetControl
        {
            get
            {
                return targetControl;
            }
        }
        #region user variables

        private MonoOrientation splitterOrientation;
        private MonoControl targetControl;
        #endregion
    }
    public class SplitterDraggingEventArgs : SplitterDragInProgressEventArgsBase
    {
        /// <summary>
        /// The constructor stores newTargetExtent exactly as given; only the property setter
        /// clamps.
        /// </summary>
        public SplitterDraggingEventArgs(MonoControl targetControl, MonoOrientation splitterOrientation, System.Drawing.Point mouseLocation,
            int originalTargetExtent, int newTargetExtent, int minTargetExtent, int maxTargetExtent)
            : base(targetControl, splitterOrientation, mouseLocation, originalTargetExtent, minTargetExtent, maxTargetExtent)
        {
            this.newTargetExtent = newTargetExtent;
        }

        public int NewTargetExtent
        {
            get
            {
                return newTargetExtent;
            }
            set
            {
                // Clamps to [MinTargetExtent, MaxTargetExtent]: with 20..300, 10 becomes 20 and
                // 500 becomes 300. If the minimum exceeds the maximum, the maximum check runs last
                // and its value is kept.
                if (value < MinTargetExtent)
                {
                    value = MinTargetExtent;
                }
                if (value > MaxTargetExtent)
                {
                    value = MaxTargetExtent;
                }
                newTargetExtent = value;
            }
        }
        #region user variables
        private int newTargetExtent;
        #endregion
    }
	public class SplitterDragStartEventArgs : SplitterDragEventArgsBase
	{
		public SplitterDragStartEventArgs(MonoControl  targetControl, MonoOrientation splitterOrientation)
			: base(targetControl, splitterOrientation)
		{
		}
	}
}
