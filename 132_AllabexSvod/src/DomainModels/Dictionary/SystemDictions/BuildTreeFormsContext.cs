namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// How <see cref="ReportStructGroupsDictionaryModel.BuildFormsTree"/> builds the tree of the groups
    /// of the report forms: with the forms under their groups or the groups only.
    /// </summary>
    public class BuildTreeFormsContext
    {
        public bool ShowForms { get; set; }
    }
}
