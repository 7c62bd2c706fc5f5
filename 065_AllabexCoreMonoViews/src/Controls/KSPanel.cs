/*
 * Panel whose background follows the application style. BackColor becomes StyleManager.BackColor
 * while UseAppStyling is true and Color.Empty when it is false. The style is applied at
 * construction, except in designer mode, and again on every assignment to UseAppStyling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.Views.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.Controls
{
    /// <summary>
    /// Allabex панель.
    /// </summary>
    public class KSPanel : MonoPanel
    {
        /// <summary>
        /// Признак необходимости в применении стиля.
        /// </summary>
        private bool m_useAppStyling = true;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public KSPanel() : base()
        {
            // In the designer the constructor skips ApplyStyle, so the panel keeps its default
            // BackColor there.
            if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
                return;

            this.ApplyStyle();
        }

        /// <summary>
        /// Стиль.
        /// </summary>
        [Description("Стиль"), DefaultValue(true)]
        public bool UseAppStyling
        {
            get
            {
                return this.m_useAppStyling;
            }
            set
            {
                this.m_useAppStyling = value;
                // The setter reapplies the style at once and does not check for designer mode,
                // unlike the constructor.
                this.ApplyStyle();
            }
        }

        /// <summary>
        /// Применить стиль.
        /// </summary>
        public void ApplyStyle()
        {
            bool styled = false;
            try
            {
                styled = StyleManager.ApplicationStyled;
            }
            catch (Exception)
            {
            }

            this.BackColor = this.m_useAppStyling == false ? Color.Empty : StyleManager.BackColor;
        }
    }
}
