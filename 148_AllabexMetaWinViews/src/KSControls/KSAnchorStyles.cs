using System.Windows.Forms;

namespace Allabex.Meta.WinViews.KSControls
{
    /// <summary>
    /// The edges of its container a control of a document form is anchored to; converts to and
    /// from the WinForms <see cref="AnchorStyles"/> both ways.
    /// </summary>
    public struct KSAnchorStyles
    {
        private readonly AnchorStyles m_value;

        public KSAnchorStyles(AnchorStyles value)
        {
            m_value = value;
        }

        public static implicit operator AnchorStyles(KSAnchorStyles value)
        {
            return value.m_value;
        }

        public static implicit operator KSAnchorStyles(AnchorStyles value)
        {
            return new KSAnchorStyles(value);
        }

        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
