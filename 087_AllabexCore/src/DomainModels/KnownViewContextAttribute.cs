using System;
using Allabex.Core.Views.Abstract.Frame;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The kind of frame a presenter's view opens in when its caller names none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class KnownViewContextAttribute : Attribute
    {
        public KnownViewContextAttribute(FrameType frameType)
        {
            FrameType = frameType;
        }

        /// <summary>
        /// The frame the presenter's view opens in and how the user may cancel its background operations.
        /// </summary>
        public KnownViewContextAttribute(FrameType frameType, Allabex.Core.Multithreading.CancelPolicy cancelPolicy)
            : this(frameType)
        {
            CancelPolicy = cancelPolicy;
        }

        public FrameType FrameType { get; private set; }

        public Allabex.Core.Multithreading.CancelPolicy CancelPolicy { get; private set; }
    }
}
