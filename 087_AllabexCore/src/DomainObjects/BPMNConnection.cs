using System;
using System.Collections.Generic;
using System.Drawing;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A connection (sequence flow) from one element of a route to another, with the points of its
    /// line in the drawing.
    /// </summary>
    [Serializable]
    public class BPMNConnection
    {
        public string Code { get; set; }

        public string Title { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// Code of the element the connection starts from.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Code of the element the connection leads to.
        /// </summary>
        public string Recip { get; set; }

        /// <summary>
        /// Side points of the connection: X where it leaves the source, Y where it enters the recipient.
        /// </summary>
        public Point ConnectPoint { get; set; }

        public List<PointF> LinePoints { get; set; } = new List<PointF>();

        public string TitleContent { get; set; }

        public SizeF TitleSize { get; set; }

        public PointF TitlePosition { get; set; }
    }
}
