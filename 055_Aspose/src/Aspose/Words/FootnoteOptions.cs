using Aspose.Words.Settings;

namespace Aspose.Words
{
    /// <summary>
    /// Controls the placement and numbering of the footnotes or endnotes in a section.
    /// </summary>
    public class FootnoteOptions
    {
        /// <summary>
        /// Gets or sets the location of footnotes or endnotes for the section .
        /// </summary>
        public FootnoteLocation Location
        {
            get { return (FootnoteLocation)GetAttr(LocationAttr); }
            set { SetAttr(LocationAttr, value); }
        }

        /// <summary>
        /// Gets or sets the numbering style for footnotes or endnotes for the section .
        /// </summary>
        public NumberStyle NumberStyle
        {
            get { return (NumberStyle)GetAttr(NumberStyleAttr); }
            set { SetAttr(NumberStyleAttr, value); }
        }

        /// <summary>
        /// Gets or sets the starting number to use for the first footnote or endnote in the section
        /// </summary>
        public int StartNumber
        {
            get { return (int)GetAttr(StartNumberAttr); }
            set { SetAttr(StartNumberAttr, value); }
        }

        /// <summary>
        /// Gets or sets the rules restarting the numbering for footnotes or endnotes for the section.
        /// </summary>
        public FootnoteNumberingRule RestartRule
        {
            get { return (FootnoteNumberingRule)GetAttr(RestartRuleAttr); }
            set { SetAttr(RestartRuleAttr, value); }
        }

        #region AttrHelpers

        /// <summary>
        /// Initializes a new instance of FootnoteOptions with given footnote options collection.
        /// </summary>
        internal FootnoteOptions(IDocumentAttributes footnoteOptions, FootnoteType footnoteType)
        {
            mFootnoteOptions = footnoteOptions;
            // For the Endnote type, every attribute id is shifted by 100, e.g. Location reads and
            // writes 2600 instead of 2500.
            mIsFootnote = footnoteType == FootnoteType.Endnote;
        }

        private object GetAttr(int footnoteAttr)
        {
            // The shift is applied in both GetAttr and SetAttr, so reads and writes always use the
            // same id.
            if (mIsFootnote)
                footnoteAttr += 100;

            object value = mFootnoteOptions.imethod_0(footnoteAttr);

            // When imethod_0 gives null, the value comes from imethod_1 instead.
            if (value == null)
                return mFootnoteOptions.imethod_1(footnoteAttr);
            else
                return value;
        }

        private void SetAttr(int footnoteAttr, object value)
        {
            if (mIsFootnote)
                footnoteAttr += 100;

            // Writes always go through SetSectionAttr, while reads may fall back to imethod_1.
            mFootnoteOptions.SetSectionAttr(footnoteAttr, value);
        }

        /// <summary>
        /// The ids are 10 apart and the endnote shift is 100, so the shifted ids 2600 to 2630 never
        /// meet the unshifted ids 2500 to 2530.
        /// </summary>
        private const int LocationAttr = 2500;
        private const int RestartRuleAttr = 2510;
        private const int StartNumberAttr = 2520;
        private const int NumberStyleAttr = 2530;

        private readonly IDocumentAttributes mFootnoteOptions;
        private readonly bool mIsFootnote;

        #endregion
    }
}
