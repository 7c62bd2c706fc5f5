namespace Allabex.Core.Views.Abstract.Frame
{
    /// <summary>
    /// Identifies the context a view is shown in, as part of a <see cref="FrameKey"/>.
    /// </summary>
    public class ViewContextIdentifier
    {
        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType();
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }
    }
}
