namespace Allabex.Svod.DomainObjects.MetaData
{
    /// <summary>
    /// A saved form (a filled report) of a task: its link, the task, its status, whether it is new (not
    /// stored yet) and whether it is a summary (svod) of lower forms.
    /// </summary>
    public class SavedForm
    {
        public SavedForm()
        {
        }

        /// <summary>The saved form of its description row (dbo.get_saved_form_description).</summary>
        public SavedForm(System.Data.DataRow row)
        {
            LinkSavedForm = System.Convert.ToInt32(row["link_saved_form"]);
            LinkTask = System.Convert.ToInt32(row["link_task"]);
            SavedFormStatusLink = System.Convert.ToInt32(row["link_saved_form_status"]);
        }

        public int LinkSavedForm { get; set; }

        public int LinkTask { get; set; }

        public int SavedFormStatusLink { get; set; }

        /// <summary>The saved form is not stored yet.</summary>
        public bool IsNew { get; set; }

        /// <summary>The saved form is a summary of the forms below it.</summary>
        public bool IsSvod { get; set; }
    }
}
