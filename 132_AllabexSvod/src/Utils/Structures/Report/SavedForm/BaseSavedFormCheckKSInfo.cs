namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// A saved form picked for a control sums check or a calculation: the saved form with its version
    /// and how far the check goes (the saved forms of the levels below, only the structure elements).
    /// </summary>
    public class BaseSavedFormCheckKSInfo : SavedFormOpenInfo
    {
        /// <summary>Check the saved forms of the levels below as well.</summary>
        public bool CheckLevelDown { get; set; }

        /// <summary>Check only the structure elements of the form.</summary>
        public bool CheckOnlyStructureElements { get; set; }
    }
}
