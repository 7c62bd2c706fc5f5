using System.Windows.Forms;

namespace Allabex.Meta.WinViews.KSControls
{
    /// <summary>
    /// Converts between <see cref="KSDockStyle"/> and the WinForms <see cref="DockStyle"/>.
    /// </summary>
    public static class KSDockStyleExtensions
    {
        public static KSDockStyle ToKSDockStyles(this DockStyle value)
        {
            return (KSDockStyle)(int)value;
        }

        public static DockStyle ToDockStyles(this KSDockStyle value)
        {
            return (DockStyle)(int)value;
        }
    }
}
