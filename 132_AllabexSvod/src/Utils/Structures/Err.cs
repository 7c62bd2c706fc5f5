namespace Allabex.Svod.Utils.Structures
{
    /// <summary>
    /// One message of a protocol shown to the user: its number (0 for an information) and its text.
    /// </summary>
    public class Err
    {
        public Err(int errorId, string text)
        {
            ErrorId = errorId;
            Text = text;
        }

        public int ErrorId { get; }

        public string Text { get; }

        /// <summary>The form the text of the message is to be written in.</summary>
        public string FormatString { get; set; }

        /// <summary>The text of the message written in the form <paramref name="format"/>.</summary>
        public string SetStringFormatedWith(string format)
        {
            throw new System.NotSupportedException("The form of a protocol message's text is shown in no part");
        }
    }
}
