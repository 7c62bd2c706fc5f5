using System.Collections.Generic;
using Allabex.Core.Data;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// What the list of the reports is read for in one data base: the period, the forms (null: all of
    /// them) and the nodes of the tree of organisations and budgets the data base keeps, as pairs
    /// (budget, organisation; organisation 0: the whole budget).
    /// </summary>
    public class SavedFormListLoadContext
    {
        public DataSource DataSource { get; set; }

        public Period Period { get; set; }

        public List<string> FormCodes { get; set; }

        public List<KeyValuePair<int, int>> TreeLinks { get; set; }
    }
}
