// Stands in for Infragistics.Win.AppearanceBase (Infragistics WinForms, commercial, not available here): the base of
// the appearances (Appearance) a control or a part of it is drawn with.
namespace Infragistics.Win
{
    public abstract class AppearanceBase
    {
        /// <summary>An Image, or the index/key of an image in the control's image list.</summary>
        public abstract object Image { get; set; }
    }
}
