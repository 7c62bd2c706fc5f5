using System;
using System.Collections.Generic;
using Infragistics.Win;

namespace Allabex.Meta.WinViews.KSControls
{
    /// <summary>
    /// The draw filter of a document grid: several filters (row colours, cell colours...) drawing
    /// the grid's elements together, each in the phases it asks for.
    /// </summary>
    public class GridDrawFilter : IUIElementDrawFilter
    {
        private readonly List<IUIElementDrawFilter> m_filters = new List<IUIElementDrawFilter>();

        public void Add(IUIElementDrawFilter filter)
        {
            m_filters.Add(filter);
        }

        /// <summary>
        /// The first filter that matches; null when none does.
        /// </summary>
        public IUIElementDrawFilter Get(Predicate<IUIElementDrawFilter> match)
        {
            return m_filters.Find(match);
        }

        public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            DrawPhase phases = DrawPhase.None;
            foreach (var filter in m_filters)
            {
                phases |= filter.GetPhasesToFilter(ref drawParams);
            }
            return phases;
        }

        /// <summary>
        /// Lets every filter that asked for the phase draw the element; true when one of them has
        /// drawn it instead of the grid.
        /// </summary>
        public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            bool drawn = false;
            foreach (var filter in m_filters)
            {
                if ((filter.GetPhasesToFilter(ref drawParams) & drawPhase) != 0)
                {
                    drawn |= filter.DrawElement(drawPhase, ref drawParams);
                }
            }
            return drawn;
        }
    }
}
