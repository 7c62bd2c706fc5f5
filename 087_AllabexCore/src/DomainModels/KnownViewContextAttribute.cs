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

        public FrameType FrameType { get; private set; }
    }
}
