/*
 * Same styling panel as the designer-form variant, but built on UltraPanel2, which also resizes
 * its client area on every bounds change. ApplyStyle runs in the constructor and again on every
 * UseAppStyling assignment.
 */
using System.ComponentModel;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Utils;

namespace Allabex.Core.MonoViews.Controls
{
    public class KSUltraPanelForDynamicForms : UltraPanel2
    {
        bool useAppStyling;

        public KSUltraPanelForDynamicForms()
        {
            ApplyStyle();
        }

        #region Свойства дизайнера

        [Description("Стиль")]
        [DefaultValue(true)]
        public bool UseAppStyling
        {
            get => useAppStyling;
            set
            {
                useAppStyling = value;
                ApplyStyle();
            }
        }

        /// <summary>
        /// New-declared only to carry designer attributes; the value lives in base.AutoScroll.
        /// </summary>
        [Description("AutoScroll")]
        [DefaultValue(true)]
        public new bool AutoScroll { get => base.AutoScroll; set => base.AutoScroll = value; }

        #endregion

        #region Служебные

        public void ApplyStyle()
        {
            Appearance.BackColor = StyleManager.BackColor;
            Appearance.BackColor2 = StyleManager.BackColor2;
            // The gradient style follows BackColor2: vertical when it is a real color, none when
            // it is Color.Empty.
            Appearance.BackGradientStyle = Appearance.BackColor2 != System.Drawing.Color.Empty
                                ? MonoGradientStyle.Vertical
                                : MonoGradientStyle.None;
        }

        #endregion
    }
}
