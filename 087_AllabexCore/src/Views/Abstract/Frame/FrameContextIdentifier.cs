namespace Allabex.Core.Views.Abstract.Frame
{
    /// <summary>
    /// Identifies a frame context by the kind of its frame.
    /// </summary>
    public class FrameContextIdentifier : ViewContextIdentifier
    {
        public FrameType FrameType { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as FrameContextIdentifier;
            return other != null && other.FrameType == FrameType;
        }

        public override int GetHashCode()
        {
            return FrameType.GetHashCode();
        }
    }
}
