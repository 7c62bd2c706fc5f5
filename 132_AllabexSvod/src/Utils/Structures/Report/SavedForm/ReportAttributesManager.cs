namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// The attributes of the reports of a form as the screens lay them out.
    /// </summary>
    public static class ReportAttributesManager
    {
        /// <summary>
        /// The name of the table the attributes of the form <paramref name="formLink"/> are kept in (the same table
        /// <see cref="Allabex.Svod.DomainModels.Report.SavedForm.ReportNewTaskModel.GetAttributeEditTableName"/> names).
        /// </summary>
        public static string GetAttributeTableName(int formLink)
        {
            return Allabex.Svod.DomainModels.Report.SavedForm.ReportNewTaskModel.GetAttributeEditTableName(formLink);
        }
    }
}
