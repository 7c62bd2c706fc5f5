namespace Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums
{
    /// <summary>
    /// What an export of control-sum rules takes: the rules inside the given forms (by formula), the
    /// rules between documents (by group), all rules of a form or only the entity's, the rules of the
    /// given forms or of the given groups.
    /// </summary>
    public enum CheckSumsExportMode
    {
        formular,
        checkSumMatch,
        AllRules,
        EntityOnly,
        forms,
        groups
    }
}
