namespace Allabex.Core.ReportGenerator.Base
{
    /// <summary>
    /// A cell of a template row: its text with {marks}, and a note (with IsNoteFormula, a formula
    /// the note's value comes from, such as a colour chosen by IIF).
    /// </summary>
    public class Cell
    {
        public string Text { get; set; }

        public string Note { get; set; }

        public bool IsNoteFormula { get; set; }
    }
}
