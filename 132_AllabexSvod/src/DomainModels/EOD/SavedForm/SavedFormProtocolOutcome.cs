namespace Allabex.Svod.DomainModels.EOD.SavedForm
{
    /// <summary>
    /// What the protocol screen of the import or export of saved reports shows: the protocol as HTML and the outcome
    /// of the exchange script the next step goes on with.
    /// </summary>
    public class SavedFormProtocolOutcome
    {
        /// <summary>The protocol of the import or export, as HTML.</summary>
        public string HtmlLog { get; set; }

        /// <summary>The outcome of the exchange script (its direction says which script goes on).</summary>
        public Allabex.Core.EOD.Models.EodOutcome EodOutcome { get; set; }
    }
}
