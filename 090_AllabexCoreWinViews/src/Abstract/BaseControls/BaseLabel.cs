using Infragistics.Win.Misc;

namespace Allabex.Core.WinViews.Abstract.BaseControls
{
    /// <summary>A label of the application's forms (text with an appearance).</summary>
    public class BaseLabel : UltraLabel
    {
    }
}
