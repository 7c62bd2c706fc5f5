namespace Allabex.Svod.DomainObjects.ModelIdentifiers.SystemJournal
{
    /// <summary>
    /// The kind of objects a system journal screen shows the events of (the screen it is opened from).
    /// </summary>
    public enum SystemJournalType
    {
        /// <summary>Other screens.</summary>
        Other,
        /// <summary>All events.</summary>
        All,
        /// <summary>The actions of a founder's (a user's) account.</summary>
        Uchreditel,
        /// <summary>The founders' dictionary.</summary>
        UchrDict,
        /// <summary>Single organizations.</summary>
        Organizations,
        /// <summary>The budget types' dictionary.</summary>
        BudgetTypes,
        /// <summary>The positions' dictionary.</summary>
        Positions,
        /// <summary>The budgets' dictionary.</summary>
        Budgets,
        /// <summary>The founder types' dictionary.</summary>
        UchrTypes,
        /// <summary>The attributes' dictionary.</summary>
        Attributes,
        /// <summary>Users.</summary>
        Users,
        /// <summary>The users' list.</summary>
        UserList,
        /// <summary>The report designer.</summary>
        ReportDesigner,
        /// <summary>The report form groups.</summary>
        ReportFormGroup,
        /// <summary>The report forms (saved forms).</summary>
        ReportForms,
        /// <summary>The EDS levels' dictionary.</summary>
        DictionEdsLevel,
        /// <summary>The universal dictionary.</summary>
        UniDict,
        /// <summary>The budget tree.</summary>
        BudgetTree
    }
}
