using System;
using System.Drawing;
using Allabex.Core.DomainObjects.BPMS;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// An element (activity, event, gateway) of a business process route and its place in the
    /// drawing.
    /// </summary>
    [Serializable]
    public class BPMNElement
    {
        public string Code { get; set; }

        public string Title { get; set; }

        public string Note { get; set; }

        public BPMNElementType BPMNElementType { get; set; }

        public PointF Position { get; set; }

        public string TitleContent { get; set; }

        public SizeF TitleSize { get; set; }

        public PointF TitlePosition { get; set; }
    }
}
