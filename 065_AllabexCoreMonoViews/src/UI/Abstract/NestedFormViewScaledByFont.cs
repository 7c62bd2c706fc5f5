using System;
using System.Drawing;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.UI.Abstract
{
    /// <summary>
    /// A nested view laid out in units of its font (AutoScaleMode.Font): on load it takes the
    /// platform's font, so its layout scales with the font the user set.
    /// </summary>
    public class NestedFormViewScaledByFont : NestedFormView
    {
        protected override void OnLoad(EventArgs e)
        {
            AutoScaleMode = AutoScaleMode.Font;
            try
            {
                Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            }
            catch
            {
                // Settings that cannot be read leave the system's default font, as FormUtils does.
                Font = SystemFonts.DefaultFont;
            }
            base.OnLoad(e);
        }
    }
}
