namespace Allabex.Core
{
    /// <summary>
    /// The font of a leaf in a tree control: a font name (null: the control's) and styles.
    /// </summary>
    public class LeafFont
    {
        public string Name { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Underline { get; set; }

        public bool Strikeout { get; set; }
    }
}
