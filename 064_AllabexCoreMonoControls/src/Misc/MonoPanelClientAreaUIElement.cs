/*
 * Draws the client area of a MonoPanel and takes its role and appearance from the owner panel. For
 * element-aligned gradients and default-origin background images, it paints across the client
 * area's display rectangle.
 */
using MC = Allabex.Core.MonoControls;

namespace Allabex.Core.MonoControls.Misc
{
    public class MonoPanelClientAreaUIElement : MC.MonoUIElement
    {
        private readonly MonoPanelClientArea clientArea;

        public MC.MonoUIRole UIRole
        {
            // Read through the client area on each access, so it follows the owner panel's current
            // MainRole.
            get { return this.clientArea.OwnerPanel.MainRole; }
        }

        public MonoPanelClientAreaUIElement(MonoPanelClientArea clientArea)
        {
            this.clientArea = clientArea;
        }

        protected override void DrawBackColor(ref UIElementDrawParams drawParams)
        {
            // Only Element alignment is drawn across the client area's DisplayRectangle with the
            // invalid rectangle and enabled state, and every other alignment falls back to the
            // base drawing.
            if (drawParams.AppearanceData.BackGradientAlignment != MC.MonoGradientAlignment.Element)
            {
                base.DrawBackColor(ref drawParams);
            }
            else
            {
                drawParams.DrawBackColor(ref drawParams.AppearanceData,
                    this.clientArea.DisplayRectangle,
                    drawParams.InvalidRect,
                    this.Enabled);
            }
        }
        protected override void DrawImageBackground(ref UIElementDrawParams drawParams)
        {
            // Mirrors DrawBackColor: the Default origin uses DisplayRectangle, and any other
            // origin uses the base drawing.
            if (drawParams.AppearanceData.ImageBackgroundOrigin != MC.MonoImageBackgroundOrigin.Default)
            {
                base.DrawImageBackground(ref drawParams);
            }
            else
            {
                drawParams.DrawImageBackground(ref drawParams.AppearanceData,
                    this.clientArea.DisplayRectangle,
                    drawParams.InvalidRect,
                    this.Enabled);
            }
        }
        protected override void InitAppearance(ref MC.MonoAppearanceData appearance, ref MC.MonoAppearancePropFlags requestedProps)
        {
            // The owner panel resolves the requested properties before the base pass runs.
            this.clientArea.OwnerPanel.ResolveAppearance(
                ref appearance, ref requestedProps);
            base.InitAppearance(ref appearance, ref requestedProps);
        }
    }
}
