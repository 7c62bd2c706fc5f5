namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How control sums (KS) are checked: which rules (arithmetical, logical, budget), which saved forms
    /// (the current one, one level down, all levels down) and by what (formula, ids).
    /// Stored in a byte by the check dialogs.
    /// </summary>
    public enum CheckKSMode : byte
    {
        None = 0,
        Unknown,
        All,
        AllRules,
        OnlyArithmetical,
        OnlyLogical,
        OnlyBudgetRules,
        Logics,
        Intra,
        OnlyCurrent,
        OneLevelDown,
        AllLevelDown,
        AllLevelsDown,
        ByFormula,
        ByIDs,
        SavedForm,
        InsideSavedForms,
        SavedFormDifferenceOnly,
        SavedFormMathematicsOnly,
        JustByContractFormula
    }
}
