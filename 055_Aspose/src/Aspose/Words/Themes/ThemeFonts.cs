using System.Collections;

using Aspose.Words.Fonts;

namespace Aspose.Words.Themes
{
    /// <summary>
    /// Represents font information about a theme.
    /// </summary>
    public class ThemeFonts
    {
        internal FontInfo ComplexScriptFont;
        internal FontInfo EastAsianFont;
        internal FontInfo LatinFont;
        private bool mIsChanged;
        private readonly Hashtable mFonts = new Hashtable();

        /// <summary>
        /// Only internal code can create instances; every font slot starts null, so each property
        /// reads as an empty string.
        /// </summary>
        internal ThemeFonts()
        {
        }

        /// <summary>
        /// Gets or sets theme font information about alpabet Latin script for a theme.
        /// </summary>
        /// <remarks>Returns empty string when this element is not specified.</remarks>
        public string Latin
        {
            get { return LatinFont != null ? LatinFont.Name : string.Empty; }
            set
            {
                // Setting the value already returned, including an empty string while no font is
                // held, leaves the font and the changed flag untouched.
                if (value == Latin)
                    return;

                // A font is stored only when smethod_3 accepts the value; otherwise the slot is
                // cleared and the getter reports an empty string.
                LatinFont = CharacterClassifier.smethod_3(value) ? new FontInfo(value) : null;
                // The flag is set even when the setter clears the font, and nothing in this class
                // resets it.
                mIsChanged = true;
            }
        }

        /// <summary>
        /// Gets or sets Asian theme font information for a theme.
        /// </summary>
        /// <remarks>Returns empty string when this element is not specified.</remarks>
        public string EastAsian
        {
            get { return EastAsianFont != null ? EastAsianFont.Name : string.Empty; }
            set
            {
                if (value == EastAsian)
                    return;

                EastAsianFont = CharacterClassifier.smethod_3(value) ? new FontInfo(value) : null;
                mIsChanged = true;
            }
        }

        /// <summary>
        /// Gets or sets complex script theme font information for a theme.
        /// </summary>
        /// <remarks>Returns empty string when this element is not specified.</remarks>
        public string ComplexScript
        {
            get { return ComplexScriptFont != null ? ComplexScriptFont.Name : string.Empty; }
            set
            {
                if (value == ComplexScript)
                    return;

                ComplexScriptFont = CharacterClassifier.smethod_3(value) ? new FontInfo(value) : null;
                mIsChanged = true;
            }
        }

        /// <summary>
        /// Returns the live table itself, so callers' edits are not recorded by the changed flag.
        /// </summary>
        internal Hashtable GetScriptFonts()
        {
            return mFonts;
        }

        internal bool IsDirty()
        {
            return mIsChanged;
        }
    }
}
