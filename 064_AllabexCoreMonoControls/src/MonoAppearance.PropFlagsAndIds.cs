/*
 * Two parallel numbering schemes for appearance properties. MonoAppearancePropFlags gives each
 * property one bit of a long, so sets of properties can be combined and tested in a single value.
 * MonoAppearancePropIds gives each property, and a few collection-level entries, a plain integer
 * id.
 */
using System;

namespace Allabex.Core.MonoControls
{
    #region MonoAppearancePropFlags

    /// <summary>
    /// The enum is backed by long because its members use bits up to 37, which is more than an int
    /// can hold.
    /// </summary>
    [Flags]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum MonoAppearancePropFlags : long
    {
        BackColor = 1L << 0,
        ForeColor = 1L << 1,
        BorderColor = 1L << 2,
        FontName = 1L << 3,
        TextHAlign = 1L << 4,
        TextVAlign = 1L << 5,
        ImageHAlign = 1L << 6,
        ImageVAlign = 1L << 7,
        Image = 1L << 8,
        ImageBackgroundOrigin = 1L << 10,
        ImageBackgroundStyle = 1L << 11,
        ImageBackground = 1L << 12,
        ImageBackgroundAlpha = 1L << 13,
        ImageAlpha = 1L << 14,
        AlphaLevel = 1L << 15,
        BackColorAlpha = 1L << 16,
        ForegroundAlpha = 1L << 17,
        BorderAlpha = 1L << 18,
        ForeColorDisabled = 1L << 19,
        BackColorDisabled = 1L << 20,
        FontBold = 1L << 21,
        FontItalic = 1L << 22,
        FontUnderline = 1L << 23,
        FontStrikeout = 1L << 24,
        FontSize = 1L << 25,
        /// <summary>
        /// One mask covers all six font parts, so a single test checks any font setting.
        /// </summary>
        FontData = FontName | FontBold | FontItalic | FontUnderline | FontStrikeout | FontSize,
        BackColor2 = 1L << 26,
        BackColorDisabled2 = 1L << 27,
        BackGradientStyle = 1L << 28,
        TextTrimming = 1L << 29,
        BorderColor3DBase = 1L << 30,
        ThemedElementAlpha = 1L << 31,
        /// <summary>
        /// This is the first bit past 32. 1L &lt;&lt; 32 is 4294967296, which fits only because of
        /// the long shifts and base type.
        /// </summary>
        BackHatchStyle = 1L << 32,
        BackGradientAlignment = 1L << 33,
        ImageBackgroundStretchMargins = 1L << 34,
        ImageBackgroundDisabled = 1L << 35,
        BorderColor2 = 1L << 36,

        /// <summary>
        /// The background image.
        /// </summary>
        AllImageProps = ImageHAlign | ImageVAlign |
                    Image | ImageAlpha | ThemedElementAlpha,

        /// <summary>
        /// The background image within the control.
        /// </summary>
        AllImageBackgroundProps = ImageBackgroundOrigin |
                                    ImageBackgroundStyle |
                                    ImageBackground |
                                    ImageBackgroundAlpha |
                                    ImageBackgroundStretchMargins |
                                    ImageBackgroundDisabled,

        /// <summary>
        /// All properties not including cursor.
        /// </summary>
        AllRender = (1L << 37) - 1,

        /// <summary>
        /// Cursor sits at bit 37, just above AllRender. AllRender is (1L &lt;&lt; 37) - 1 =
        /// 137438953471, which sets every bit from 0 through 36, so AllRender excludes Cursor and
        /// AllRenderAndCursor adds it back.
        /// </summary>
        Cursor = 1L << 37,

        /// <summary>
        /// All properies.
        /// </summary>
        AllRenderAndCursor = AllRender | Cursor,
        /// <summary>
        /// Both aliases are zero, so HasFlag with either always returns true. Compare the whole
        /// value with zero instead.
        /// </summary>
        NoneSet = 0,
        NotSet = 0,
    }

    #endregion MonoAppearancePropFlags
    #region MonoAppearancePropIds

    /// <summary>
    /// Ids are not bit positions. BackColor is bit 0 but id 1, Cursor is bit 37 but id 20, and
    /// FontData is one id where the flags use six bits, so no shift converts one enum to the other.
    /// </summary>
    public enum MonoAppearancePropIds : int
    {
        BackColor = 1,
        ForeColor = 2,
        BorderColor = 3,
        FontData = 4,
        TextHAlign = 5,
        TextVAlign = 6,
        ImageHAlign = 7,
        ImageVAlign = 8,
        Image = 9,
        ImageBackgroundOrigin = 11,
        ImageBackgroundStyle = 12,
        ImageBackground = 13,
        ImageBackgroundAlpha = 14,
        ImageAlpha = 15,
        AlphaLevel = 16,
        BackColorAlpha = 17,
        ForegroundAlpha = 18,
        BorderAlpha = 19,
        Cursor = 20,
        ForeColorDisabled = 21,
        BackColorDisabled = 22,
        BackColor2 = 23,
        BackColorDisabled2 = 24,
        BackGradientStyle = 25,
        TextTrimming = 26,
        BorderColor3DBase = 27,
        ThemedElementAlpha = 28,
        BackHatchStyle = 29,
        BackGradientAlignment = 30,
        ImageBackgroundStretchMargins = 31,
        ImageBackgroundDisabled = 32,
        BorderColor2 = 33,

        /// <summary>
        /// Ids from 1000 upward name collection and style entries rather than single properties,
        /// which keeps them apart from the property ids.
        /// </summary>
        AppearancesCollection = 1000,
        Appearance = AppearancesCollection + 1,
        StyleLibraryName = AppearancesCollection + 2,
        StyleResourceName = AppearancesCollection + 3,
    }

    #endregion MonoAppearancePropIds
}
