/*
 * Holds the drawing state for a single element, plus a struct of four border widths. A caller
 * builds a UIElementDrawParams from an element, a non-null draw cache and an invalid rectangle;
 * the constructor clips that rectangle to the element and snapshots the element's enabled state.
 * ReInitParams lets the same value be reused for another element. Several drawing helpers come as
 * overload chains in which the shorter forms fill in the element's border sides, rect and
 * InvalidRect before forwarding to a longer form. Colors are resolved by falling back from
 * AppearanceData to fore or back colors and then to system colors. Thread-static glyph bitmaps and
 * streams are released per thread by RefreshOffice2010GlyphInfo.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Allabex.Core.MonoControls;

using Color = System.Drawing.Color;
using RectangleF = System.Drawing.RectangleF;
using StringFormat = System.Drawing.StringFormat;
using SolidBrush = System.Drawing.SolidBrush;
using StringFormatFlags = System.Drawing.StringFormatFlags;
using StringTrimming = System.Drawing.StringTrimming;

using System.IO;
using System.Drawing.Imaging;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Four independent integer border widths, one per side. Nothing is validated, so any value,
    /// negative included, is stored as given. A default instance has all four widths at zero.
    /// </summary>
    public struct MonoUIElementBorderWidths
    {
        private int left;
        private int top;
        private int right;
        private int bottom;

        /// <summary>
        /// Integer width for element's left border.
        /// </summary>
        public int Left
        {
            get
            {
                return this.left;
            }
            set
            {
                this.left = value;
            }
        }

        /// <summary>
        /// Integer width for element's top border.
        /// </summary>
        public int Top
        {
            get
            {
                return this.top;
            }
            set
            {
                this.top = value;
            }
        }

        /// <summary>
        /// Integer width for element's right border.
        /// </summary>
        public int Right
        {
            get
            {
                return this.right;
            }
            set
            {
                this.right = value;
            }
        }

        /// <summary>
        /// Integer width for element's bottom border.
        /// </summary>
        public int Bottom
        {
            get
            {
                return this.bottom;
            }
            set
            {
                this.bottom = value;
            }
        }
    }

    public struct UIElementDrawParams
    {
        /// <summary>
        /// Set to null by the constructor and not assigned again in this struct, so ControlElement
        /// returns null unless some other code sets it.
        /// </summary>
        private object controlElement;
        private MonoUIElement element;
        /// <summary>
        /// The constructor throws if this cache is null, so code handed a constructed instance can
        /// rely on it being present.
        /// </summary>
        internal Object draw; // Common cache for any draw-time persisted stuff
        private Rectangle invalidRect;
        private MonoDrawPhase drawPhase;
        private bool textNeedsClipping;
        private bool usesThemes;
        private bool forceDrawAsFocused;
        /// <summary>
        /// Starts as null in the constructor.
        /// </summary>
        internal Region themedElementRegion;

        private MonoTextRenderingMode textRenderingMode;
        private bool cachedElementEnabled;

        /// <summary>
        /// Because of ThreadStatic, each thread keeps its own copy of these four fields. The null
        /// initializers match the default, so every thread starts with nothing cached.
        /// </summary>
        [ThreadStatic]
        private static System.IO.Stream office2010CheckBoxGlyphInfoStream = null;

        [ThreadStatic]
        private static System.IO.Stream office2010RadioButtonGlyphInfoStream = null;

        [ThreadStatic]
        private static Bitmap office2010CheckBoxGlyphBitmap = null;

        [ThreadStatic]
        private static Bitmap office2010RadioButtonGlyphBitmap = null;

        /// <summary>
        /// Public field that the border, focus and image helpers read their colors and image from.
        /// DrawImageBackground passes it by ref into its longer overload.
        /// </summary>
        public MonoAppearanceData AppearanceData;
        /// <summary>
        /// TextRenderingMode property _always_ returns a valid TextRenderingMode, IF ELEMENT IS NOT NULL
        /// </summary>
        public MonoTextRenderingMode TextRenderingMode
        {
            get
            {
                return this.textRenderingMode; 
            }
        }

        public MonoDrawPhase DrawPhase
        {
            get
            {
                return this.drawPhase;
            }
        }

        public Font Font
        {
            get {
                return new Font("Arial", 8.0f);
            }
        }

        /// <summary>
        /// Snapshot of element.Enabled taken in the constructor or in ReInitParams. A later change
        /// to the element is not seen until ReInitParams runs, and every color lookup in this
        /// struct uses the snapshot.
        /// </summary>
        internal bool IsElementEnabled
        {
            get
            {
                return this.cachedElementEnabled;
            }
        }

        internal bool TextNeedsClipping
        {
            get
            {
                return this.textNeedsClipping;
            }
        }

        public bool UsesThemes
        {
            get {
                return this.usesThemes;
            }
        }

        public bool ForceDrawAsFocused
        {
            get {
                return this.forceDrawAsFocused;
            }
        }

        public Graphics Graphics
        {
            get { return null; }
        }

        public Brush TextBrush
        {
            get { return new SolidBrush(Color.Black); }
        }

        public object ControlElement
        {
            get { return controlElement; }
        }

        public MonoUIElement Element
        {
            get
            {
                return this.element;
            }
        }

        /// <summary>
        /// Already clipped to the element's rect by the constructor. ReInitParams does not
        /// recompute it, so after re-initialising for another element it still holds the first
        /// element's clip.
        /// </summary>
        public Rectangle InvalidRect
        {
            get { return this.invalidRect;}
        }

        static UIElementDrawParams()
        {
        }

        /// <summary>
        /// Both element and drawCache must be non-null, or ArgumentNullException is thrown with the
        /// given string as its parameter name. The draw phase always starts at BeforeDrawElement,
        /// and the text rendering mode starts at Default.
        /// </summary>
        public UIElementDrawParams( MonoUIElement element, object drawCache, Rectangle invalidRect, 
            ref MonoAppearanceData appearanceData, bool textNeedsClipping, bool usesThemes, bool forceDrawAsFocused )
        {

            if ( element == null )
                throw new ArgumentNullException("LE_ArgumentNullException_16");

            if ( drawCache == null )
                throw new ArgumentNullException("LE_ArgumentNullException_17");

            this.controlElement = null;
            this.element = element;
            this.draw = drawCache;
            this.AppearanceData = appearanceData;
            this.drawPhase = MonoDrawPhase.BeforeDrawElement;
            this.textNeedsClipping = textNeedsClipping;
            this.usesThemes = usesThemes;
            this.forceDrawAsFocused = forceDrawAsFocused;
            this.themedElementRegion = null;
            
            this.textRenderingMode = MonoTextRenderingMode.Default;

            // Read once here so the drawing helpers need not query the element again.
            this.cachedElementEnabled = element.Enabled;

            // Set the initial invalid rect to be the intersection of the
            // element's own rect and the provided invalid rect.
            //
            Rectangle elementRect = element.Rect;
            // Rectangle.Intersect yields the overlap, or Rectangle.Empty when the two do not meet.
            // For example, an element rect (0,0,100,20) and an invalid rect (50,10,200,200) give
            // (50,10,50,10).
            this.invalidRect = Rectangle.Intersect(elementRect, invalidRect);
        }

        public void InitUIElement( MonoUIElement element, Rectangle invalidRect )
        {
        }

        /// <summary>
        /// Reuses this value for another element without the constructor's null checks. The element
        /// is dereferenced for Enabled, so a null element throws NullReferenceException. Clipping,
        /// theming and focus flags, the draw cache and InvalidRect keep their earlier values.
        /// Because this is a struct, the call must be made on the instance actually in use, not on
        /// a copy.
        /// </summary>
        internal void ReInitParams(MonoUIElement element, ref MonoAppearanceData monoAppearanceData)
        {
            this.element = element;
            this.AppearanceData = monoAppearanceData;
            this.drawPhase = MonoDrawPhase.BeforeDrawElement;
            this.cachedElementEnabled = element.Enabled;
        }

        /// <summary>
        /// Both construction paths reset the phase to BeforeDrawElement, so this is the only way to
        /// advance it. As with ReInitParams, calling it on a copy of the struct leaves the original
        /// unchanged.
        /// </summary>
        internal void SetDrawPhase(MonoDrawPhase phase)
        {
            drawPhase = phase;
        }

        public Pen GetPen(Object penType, Color color)
        {
            return new Pen(Color.Black);
        }

        /// <summary>
        /// Takes the sides and rect from the element and uses InvalidRect as the clip, then
        /// forwards through the chain to the six-argument form.
        /// </summary>
        public void DrawButtonBorders(MonoUIElementButtonStyle buttonStyle, MonoUIElementButtonState buttonState)
        {
            this.DrawButtonBorders(buttonStyle, buttonState, this.element.BorderSides, this.element.Rect, this.InvalidRect);
        }

        public void DrawButtonBorders(MonoUIElementButtonStyle buttonStyle, MonoUIElementButtonState buttonState, MonoBorder3DSide sides)
        {
            this.DrawButtonBorders(buttonStyle, buttonState, sides, this.element.Rect, this.InvalidRect);
        }

        /// <summary>
        /// Forwards with isDefault set to false.
        /// </summary>
        public void DrawButtonBorders(MonoUIElementButtonStyle buttonStyle, MonoUIElementButtonState buttonState, MonoBorder3DSide sides, Rectangle rect, Rectangle clipRect)
        {
            this.DrawButtonBorders(buttonStyle, buttonState, sides, rect, clipRect, false);
        }

        public void DrawButtonBorders(MonoUIElementButtonStyle buttonStyle, MonoUIElementButtonState buttonState, MonoBorder3DSide sides, Rectangle rect, Rectangle clipRect, bool isDefault)
        {
            // The base 3D color falls back in order: the appearance's own BorderColor3DBase, then
            // the back color for the cached enabled state, then SystemColors.Control when that
            // back color is empty or Transparent.
            Color borderColor3DBase = AppearanceData.BorderColor3DBase;

            if ( borderColor3DBase.IsEmpty )
            {
                borderColor3DBase = this.AppearanceData.GetBackColor(this.cachedElementEnabled);
                if (borderColor3DBase.IsEmpty || borderColor3DBase == Color.Transparent )
                    borderColor3DBase = SystemColors.Control;
            }

            Color borderColor = this.AppearanceData.BorderColor;
            // An unset border color falls back to SystemColors.WindowFrame.
            if ( borderColor.IsEmpty )
                borderColor = SystemColors.WindowFrame;

            borderColor3DBase = this.GetAlphaBlendColor(borderColor3DBase);
        }

        public void DrawBorders()
        {
            this.DrawBorders( element.BorderStyle, element.BorderSides, element.Rect );
        }

        public void DrawBorders( MonoUIElementBorderStyle style, MonoBorder3DSide sides )
        {
            this.DrawBorders(style, sides, element.Rect);
        }

        public void DrawBorders( MonoUIElementBorderStyle style, MonoBorder3DSide sides, Rectangle rect )
        {
            // The sides, style and rect come from the element. NoBorder, None and Default all end
            // the call before any color is resolved.
            if (sides == MonoBorder3DSide.NoBorder || style == MonoUIElementBorderStyle.None || style == MonoUIElementBorderStyle.Default )
                return;
            Color borderColor = AppearanceData.BorderColor;
            Color borderColor2 = AppearanceData.BorderColor2;
          Color borderColor3DBase = AppearanceData.BorderColor3DBase;
            bool enabled = cachedElementEnabled;

            // Either unset border color falls back to the fore color for the cached enabled state,
            // so both edges use the text color unless they are set.
            if ( borderColor.IsEmpty )
                borderColor = AppearanceData.GetForeColor(enabled);

            if (borderColor2.IsEmpty)
                borderColor2 = AppearanceData.GetForeColor(enabled);

            // The clip passed on is this instance's InvalidRect.
            this.DrawBorders( style, sides, borderColor, borderColor2, borderColor3DBase, rect, InvalidRect );
        }

        /// <summary>
        /// Applies the same early return as the overload above, then forwards with the appearance's
        /// 3D base color.
        /// </summary>
        public void DrawBorders( MonoUIElementBorderStyle style, MonoBorder3DSide sides, Color borderColor, Rectangle rect, Rectangle clipRect )
        {
            if (sides == MonoBorder3DSide.NoBorder || style == MonoUIElementBorderStyle.None || style == MonoUIElementBorderStyle.Default )
                return;
            Color borderColor3DBase = AppearanceData.BorderColor3DBase;
            DrawBorders(style, sides, borderColor, borderColor3DBase, rect, clipRect);
        }

        public void DrawBorders(MonoUIElementBorderStyle style, MonoBorder3DSide sides, Color borderColor, Color borderColor3DBase, Rectangle rect, Rectangle clipRect)
        {
            DrawBorders(style, sides, MonoCorners.All, borderColor, borderColor3DBase, rect, clipRect);
        }

        /// <summary>
        /// Passes the single border color in both border color slots, so both edges share it.
        /// </summary>
        public void DrawBorders(MonoUIElementBorderStyle style, MonoBorder3DSide sides, MonoCorners roundedMonoCorners, Color borderColor, Color borderColor3DBase, Rectangle rect, Rectangle clipRect)
        {
            DrawBorders(style, sides, roundedMonoCorners, borderColor, borderColor, borderColor3DBase, rect, clipRect);
        }

        /// <summary>
        /// Fills in MonoCorners.All. This overload has no early return for NoBorder, None or
        /// Default.
        /// </summary>
        public void DrawBorders(MonoUIElementBorderStyle style, MonoBorder3DSide sides, Color borderColor, Color borderColor2, Color borderColor3DBase, Rectangle rect, Rectangle clipRect)
        {
            DrawBorders(style, sides, MonoCorners.All, borderColor, borderColor2, borderColor3DBase, rect, clipRect);
        }

        public void DrawBorders(MonoUIElementBorderStyle style, MonoBorder3DSide sides, MonoCorners roundedMonoCorners, Color borderColor, Color borderColor2, Color borderColor3DBase, Rectangle rect, Rectangle clipRect)
        {
            // Uses the same back-color fallback as DrawButtonBorders, so a transparent or unset
            // back color becomes SystemColors.Control.
            if ( borderColor3DBase.IsEmpty)
            {
                borderColor3DBase = AppearanceData.GetBackColor(this.cachedElementEnabled);

                if ( borderColor3DBase.IsEmpty || borderColor3DBase == Color.Transparent )
                    borderColor3DBase = SystemColors.Control;
            }

            borderColor = this.GetAlphaBlendColor(borderColor);
            borderColor3DBase = this.GetAlphaBlendColor(borderColor3DBase);
        }

        public void DrawBorders( MonoUIElementBorderStyle style, MonoBorder3DSide sides, MonoCorners roundedMonoCorners, 
                                Pen outerLeftTopPen, Pen outerRightBottomPen, Pen innerLeftTopPen, Pen innerRightBottomPen, Rectangle rect, Rectangle clipRect )
        {

        }

        public void DrawBackColor(Rectangle rect)
        {
        }

        public void DrawBackColor(ref MonoAppearanceData monoAppearance, Rectangle rect, Rectangle invalidRect, bool enabled)
        {
        }

        public void DrawBackColor(ref MonoAppearanceData monoAppearance, Rectangle rect, Rectangle invalidRect, bool enabled, Blend blend)
        {
            
        }

        /// <summary>
        /// Uses the rect's own size as the maximum size and forwards with baseOnSystemScrollBarSize
        /// set to true.
        /// </summary>
        public void DrawArrowIndicator( MonoScrollButton direction, Rectangle rect,
            MonoUIElementButtonState buttonState)
        {
            this.DrawArrowIndicator( direction, rect, rect.Size, buttonState, true);
        }

        /// <summary>
        /// Fills in rect.Size as the maximum size before forwarding.
        /// </summary>
        public void DrawArrowIndicator(MonoScrollButton direction, Rectangle rect, Size offsetSize, bool baseOnSystemSize, bool isMinMax)
        {
            this.DrawArrowIndicator(direction, rect, rect.Size, offsetSize, baseOnSystemSize, isMinMax);
        }

        public void DrawArrowIndicator( MonoScrollButton direction, Rectangle rect, Size maxSize, 
                                       MonoUIElementButtonState buttonState, bool baseOnSystemScrollBarSize )
        {
        }

        public void DrawArrowIndicator(MonoScrollButton direction, Rectangle rect, Size maxSize,
                                       MonoUIElementButtonState buttonState, MonoUIElementButtonStyle buttonStyle,
                                       MonoUIElementButtonType buttonType, bool baseOnSystemScrollBarSize, bool isMinMax)
        {
        }
    
        public void DrawArrowIndicator(MonoScrollButton direction, Rectangle rect, Size maxSize, MonoUIElementButtonState buttonState,
            MonoUIElementButtonStyle buttonStyle, MonoUIElementButtonType buttonType, bool baseOnSystemScrollBarSize,
            bool isMinMax, bool outlineOnly)
        {
        }

        /// <summary>
        /// Forwards with outlineOnly set to false.
        /// </summary>
        public void DrawArrowIndicator( MonoScrollButton direction, Rectangle rect, Size maxSize, Size offsetSize,
            bool baseOnSystemScrollBarSize, bool isMinMax )
        {
            this.DrawArrowIndicator(direction, rect, maxSize, offsetSize, baseOnSystemScrollBarSize, isMinMax, false);
        }

        public void DrawArrowIndicator(MonoScrollButton direction, Rectangle rect, Size maxSize, Size offsetSize,
            bool baseOnSystemScrollBarSize, bool isMinMax, bool outlineOnly)
        {
        }

        public void DrawOffice2010ArrowIndicator(MonoScrollButton direction, Rectangle rect, Size maxSize, Size offsetSize, 
            bool baseOnSystemScrollBarSize, bool isMinMax, bool outlineOnly)
        {
        }

        internal void DrawXPStyleArrowIndicator(MonoScrollButton direction, MonoUIElementButtonState buttonState, Rectangle rect)
        {
        }

        public void DrawImage(Image image, Rectangle rect, bool scaled, ImageAttributes imgAttributes, 
                              bool maintainAspectRatio, bool drawBorderShadow, Color shadowColor, 
                              byte startAlpha, byte endAlpha, byte shadowDepth)
        {
            // Returns early only when the argument and the appearance's Image are both null. A
            // null argument with an appearance image set does not return here.
            if (image == null && this.AppearanceData.Image == null)
            {
                return;
            }
        }

        public void DrawImage(Image image, Rectangle rect, bool scaled, ImageAttributes imgAttributes, bool maintainAspectRatio)
        {
            if (image == null && this.AppearanceData.Image == null)
            {
                return;
            }
        }

        public void DrawImage(Image image, Rectangle rect, bool scaled, ImageAttributes imgAttributes)
        {
            if (image == null && this.AppearanceData.Image == null)
            {
                return;
            }
        }

        public void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, ImageAttributes imgAttributes)
        {
        }

        public void DrawImageBackground()
        {
            // When BorderAlpha is Transparent the background covers the element's full Rect,
            // border area included. Otherwise it is limited to RectInsideBorders. Clipping uses
            // InvalidRect and the cached enabled state.
            this.DrawImageBackground(ref this.AppearanceData, 
                this.AppearanceData.BorderAlpha == MonoAlpha.Transparent ? this.Element.Rect : this.Element.RectInsideBorders, this.InvalidRect, this.cachedElementEnabled);
        }

        public void DrawImageBackground(ref MonoAppearanceData monoAppearance, Rectangle rect, Rectangle invalidRect, bool enabled)
        {
            
        }

        public Color GetAlphaBlendColor(Color color)
        {
            return Color.Empty;
        }

        public void DrawFocusRectangle()
        {
            // By default the focus rectangle sits inside the borders.
            this.DrawFocusRectangle(this.Element.RectInsideBorders);
        }

        public void DrawFocusRectangle(Rectangle rect)
        {
            // The colors are the appearance's fore and back colors for the cached enabled state.
            this.DrawFocusRectangle(rect, this.AppearanceData.GetForeColor(cachedElementEnabled), this.AppearanceData.GetBackColor(cachedElementEnabled));
        }

        public void DrawFocusRectangle(Rectangle rect, Color foreColor, Color backColor)
        {
            // We do not want to draw the focus rect if it will not fit in the area.
            //
            if (rect.Width == 0 || rect.Height == 0)
                return;
        }

        public SolidBrush CreateSolidBrush(Color color)
        {
            return new System.Drawing.SolidBrush(Color.Black);
        }

        public HatchBrush CreateHatchBrush(HatchStyle hatchStyle, Color foreColor, Color backColor)
        {
            return new HatchBrush( HatchStyle.BackwardDiagonal, Color.Black);
        }

        public void DrawCheckBox(Rectangle rect, MonoButtonState buttonState)
        {
        }

        public void DrawMixedCheckBox(Rectangle rect, MonoButtonState buttonState)
        {

        }

        public void DrawRadioButton(Rectangle rect, MonoButtonState buttonState)
        {

        }

        /// <summary>
        /// Identifies which glyph DrawGlyph and DrawControlPaintGlyph handle. The three
        /// IMonoButtonDrawStateSource overloads of DrawCheckBox, DrawMixedCheckBox and
        /// DrawRadioButton differ only in the value they pass.
        /// </summary>
        internal enum ControlPaintGlyph { CheckBox, MixedCheckBox, RadioButton };

        internal static void DrawControlPaintGlyph(
            Graphics graphics, 
            UIElementDrawParams.ControlPaintGlyph glyph,
            Rectangle rect, 
            MonoButtonState buttonState, 
            short alphaLevel,
            MonoAlphaBlendMode alphaBlendMode,
            Rectangle invalidRect,
            MonoColorRenderMode monoColorRenderMode,
            bool flatMode)
        {
        }
        
        public void DrawString(Rectangle destRect, String textToRender, bool multiline, bool wrapText)
        {
        }

        /// <summary>
        /// Sets the alignment and lineAlignment static variables.
        /// </summary>
        /// <param name="hAlign">The horizontal text alignment desired</param>
        /// <param name="vAlign">The vertical text alignment desired</param>
        /// <param name="vertical">A flag indicating whether the text will flow vertically</param>
        /// <param name="rotated">A flag indicating whether the text will be rotated vertically</param>
        private static void GetStringFormatAlignment(MonoHAlign hAlign, MonoVAlign vAlign, bool vertical, bool rotated, out StringAlignment alignment, out StringAlignment lineAlignment)
        {
            // Both outputs start at Near, so an alignment value matching no branch leaves its side
            // at Near.
            alignment = StringAlignment.Near;
            lineAlignment = StringAlignment.Near;

            // Default is treated like Left. For vertical text the horizontal request goes to
            // lineAlignment, because StringFormat's Alignment then runs along the vertical text
            // line. For example, Left with vertical true and rotated false gives lineAlignment
            // Far.
            if (hAlign == MonoHAlign.Left || hAlign == MonoHAlign.Default)
            {
                if (vertical)
                    lineAlignment = rotated ? StringAlignment.Near : StringAlignment.Far;
                else
                    alignment = rotated ? StringAlignment.Far : StringAlignment.Near;
            }
            else if (hAlign == MonoHAlign.Center)
            {
                if (vertical)
                    lineAlignment = StringAlignment.Center;
                else
                    alignment = StringAlignment.Center;
            }
            else if (hAlign == MonoHAlign.Right)
            {
                // For example, Right with vertical false and rotated false gives alignment Far.
                // With rotated true the horizontal result is Near instead, mirroring the Left
                // case.
                if (vertical)
                    lineAlignment = rotated ? StringAlignment.Far : StringAlignment.Near;
                else
                    alignment = rotated ? StringAlignment.Near : StringAlignment.Far;
            }
            // Default is treated like Top. Vertical placement goes to alignment for vertical text
            // and to lineAlignment otherwise, and rotation swaps Near and Far. For example, Top
            // with vertical true and rotated true gives alignment Far.
            if (vAlign == MonoVAlign.Top || vAlign == MonoVAlign.Default)
            {
                if (vertical)
                {
                    if ( rotated )
                        alignment = StringAlignment.Far;
                    else 
                        alignment = StringAlignment.Near;
                }
                else
                {
                    if (rotated)
                        lineAlignment = StringAlignment.Far;
                    else
                        lineAlignment = StringAlignment.Near;
                }
            }
            else if (vAlign == MonoVAlign.Middle)
            {
                // Middle centres whichever output carries vertical placement. For example, Right
                // plus Middle, not vertical and not rotated, ends with alignment Far and
                // lineAlignment Center.
                if (vertical)
                {
                    alignment = StringAlignment.Center;
                }
                else
                {
                    lineAlignment = StringAlignment.Center;
                }
            }
            else if (vAlign == MonoVAlign.Bottom)
            {
                // Bottom is the mirror of Top: Far normally, and Near when rotated.
                if (vertical)
                {
                    if (rotated)
                        alignment = StringAlignment.Near;
                    else
                        alignment = StringAlignment.Far;
                }
                else
                {
                    if (rotated)
                        lineAlignment = StringAlignment.Near;
                    else
                        lineAlignment = StringAlignment.Far;
                }
            }
        }

        public void DrawButtonRegion(MonoImageRegion monoImageRegion, MonoUIElementButtonStyle buttonStyle, 
            MonoUIElementButtonState buttonState, bool isDefault)
        {

        }

        internal void DrawImageResource(string resourceName, Type resourceType, System.Drawing.Rectangle srcRect, System.Drawing.Rectangle destRect, System.Drawing.Imaging.ImageAttributes ia) {
        }

        private static void DrawRadioButtonHelper(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, MonoButtonState buttonState, bool enabled)
        {
        }

        private static void DrawMixedCheckBoxHelper(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, MonoButtonState buttonState)
        {
        }

        public void DrawCheckBox(Rectangle rect, IMonoButtonDrawStateSource monoButtonDrawStateSource)
        {
            // The rect is passed by ref, so DrawGlyph receives this method's local copy of it.
            DrawGlyph(ref rect, monoButtonDrawStateSource, UIElementDrawParams.ControlPaintGlyph.CheckBox);
        }

        public void DrawMixedCheckBox(Rectangle rect, IMonoButtonDrawStateSource monoButtonDrawStateSource)
        {
            DrawGlyph(ref rect, monoButtonDrawStateSource, UIElementDrawParams.ControlPaintGlyph.MixedCheckBox);
        }

        public void DrawRadioButton(Rectangle rect, IMonoButtonDrawStateSource monoButtonDrawStateSource)
        {
            DrawGlyph(ref rect, monoButtonDrawStateSource, UIElementDrawParams.ControlPaintGlyph.RadioButton);
        }

        private void DrawGlyph(ref Rectangle rect, IMonoButtonDrawStateSource monoButtonDrawStateSource, UIElementDrawParams.ControlPaintGlyph controlPaintGlyph)
        {

        }


        public static Size GetGlyphSize( MonoGlyphType monoGlyphType, MonoUIElement element )
        {
            return new Size();
        }

        /// <summary>
        /// Because the fields are ThreadStatic, this only releases the calling thread's bitmaps and
        /// streams; other threads keep theirs. Each one is disposed and then set to null, so no
        /// disposed object is left in a field.
        /// </summary>
        internal static void RefreshOffice2010GlyphInfo()
        {
            if (office2010CheckBoxGlyphBitmap != null)
            {
                office2010CheckBoxGlyphBitmap.Dispose();
                office2010CheckBoxGlyphBitmap = null;
            }

            if (office2010RadioButtonGlyphBitmap != null)
            {
                office2010RadioButtonGlyphBitmap.Dispose();
                office2010RadioButtonGlyphBitmap = null;
            }

            if (office2010CheckBoxGlyphInfoStream != null)
            {
                office2010CheckBoxGlyphInfoStream.Dispose();
                office2010CheckBoxGlyphInfoStream = null;
            }

            if (office2010RadioButtonGlyphInfoStream != null)
            {
                office2010RadioButtonGlyphInfoStream.Dispose();
                office2010RadioButtonGlyphInfoStream = null;
            }
        }
    }
}
