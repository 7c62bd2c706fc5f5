/*
 * Drag data exchanged with the splitter's UI element, mirroring the event arguments but without a
 * target control. Every stage carries the splitter orientation. Dragging and Completed add the
 * pointer location, the original target extent and the min/max bounds, which are read-only after
 * construction. Dragging also carries a NewTargetExtent whose setter clamps into those bounds.
 * MonoSplitter's public OnSplitterDrag… methods take these types as parameters.
 */
namespace Allabex.Core.MonoControls.SplitContainer
{
    public class MonoSplitterUIElementDragCancelledInfo:MonoSplitterUIElementDragInfoBase
    {
        public MonoSplitterUIElementDragCancelledInfo(MonoOrientation splitterOrientation)
            : base(splitterOrientation)
        {
        }

    }

    public abstract class MonoSplitterUIElementDragInfoBase
    {
        /// <summary>
        /// Orientation is the only value shared by every drag stage.
        /// </summary>
        public MonoSplitterUIElementDragInfoBase(MonoOrientation splitterOrientation)
            => this.splitterOrientation = splitterOrientation;

        public MonoOrientation SplitterOrientation
        {
            get
            {
                return splitterOrientation;
            }
        }

        private MonoOrientation splitterOrientation;
    }

    public class MonoSplitterUIElementDragCompletedInfo : MonoSplitterUIElementDragInProgressInfoBase
    {
        public MonoSplitterUIElementDragCompletedInfo(MonoOrientation splitterOrientation, System.Drawing.Point mouseLocation,
           int originalTargetExtent, int minTargetExtent, int maxTargetExtent)
            : base(splitterOrientation, mouseLocation, originalTargetExtent,
                   minTargetExtent, maxTargetExtent)
        {
        }
    }

    public class MonoSplitterUIElementDraggingInfo : MonoSplitterUIElementDragInProgressInfoBase
    {
        public MonoSplitterUIElementDraggingInfo(MonoOrientation splitterOrientation, System.Drawing.Point mouseLocation,
            int originalTargetExtent, int newTargetExtent, int minTargetExtent, int maxTargetExtent)
            : base(splitterOrientation, mouseLocation, originalTargetExtent, minTargetExtent, maxTargetExtent)
        {
            // Stored unclamped; only later writes through the property are clamped.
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
                // Same clamping as SplitterDraggingEventArgs: with bounds 50..200, 250 becomes
                // 200, and a minimum above the maximum yields the maximum.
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

        private int newTargetExtent;
    }

    public abstract class MonoSplitterUIElementDragInProgressInfoBase : MonoSplitterUIElementDragInfoBase
    {
        /// <summary>
        /// Protected, so only derived classes call it; the four values cannot change afterwards.
        /// </summary>
        protected MonoSplitterUIElementDragInProgressInfoBase(MonoOrientation splitterOrientation, System.Drawing.Point mouseLocation,
            int originalTargetExtent, int minTargetExtent, int maxTargetExtent)
            : base(splitterOrientation)
        {
            m_mouseLocation = mouseLocation;
            m_originalTargetExtent = originalTargetExtent;
            m_minTargetExtent = minTargetExtent;
            m_maxTargetExtent = maxTargetExtent;
        }

        public int MaxTargetExtent
        {
            get
            {
                return m_maxTargetExtent;
            }
        }

        public int MinTargetExtent
        {
            get
            {
                return m_minTargetExtent;
            }
        }

        public System.Drawing.Point MouseLocation
        {
            get
            {
                return m_mouseLocation;
            }
        }

        public int OriginalTargetExtent
        {
            get
            {
                return m_originalTargetExtent;
            }
        }

        private readonly int m_maxTargetExtent;
        private readonly int m_minTargetExtent;
        private readonly System.Drawing.Point m_mouseLocation;
        private readonly int m_originalTargetExtent;
    }

    public class MonoSplitterUIElementDragStartInfo:MonoSplitterUIElementDragInfoBase
    {
        public MonoSplitterUIElementDragStartInfo(MonoOrientation splitterOrientation)
            : base(splitterOrientation)
        {
        }
    }

}
