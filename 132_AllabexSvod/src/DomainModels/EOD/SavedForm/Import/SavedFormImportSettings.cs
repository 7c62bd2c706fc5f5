namespace Allabex.Svod.DomainModels.EOD.SavedForm.Import
{
    /// <summary>
    /// How the import of saved reports shows the organisations and budgets it places the reports on.
    /// </summary>
    public class SavedFormImportSettings
    {
        /// <summary>The organisation is shown as "[code] name".</summary>
        public bool ShowOrgCodeInBudgetTree { get; set; }

        /// <summary>The budget is shown as "[code] name".</summary>
        public bool ShowBudgetCodeInBudgetTree { get; set; }
    }
}
