using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations
{
    /// <summary>
    /// What a control sums (KS) check runs on: the saved forms, the mode of the check and the groups
    /// and rules it is limited to.
    /// </summary>
    public class SavedFormCheckKSContext
    {
        /// <summary>Saved forms to check.</summary>
        public List<SavedFormCheckKSInfo> SavedForms { get; set; }

        /// <summary>Mode of the check.</summary>
        public CheckKSMode CheckMode { get; set; }

        /// <summary>Links of the groups of rules to check (null or empty: all).</summary>
        public List<int> GroupsLinks { get; set; }

        /// <summary>Links of the rules to check (null or empty: all).</summary>
        public List<int> RulesLinks { get; set; }

        /// <summary>
        /// The data source of the saved forms when they all lie in one; null when there are no saved
        /// forms or they lie in several.
        /// </summary>
        public DataSource GetSingleSavedFormDataSource()
        {
            if (SavedForms == null || SavedForms.Count == 0)
            {
                return null;
            }
            List<DataSource> dataSources = SavedForms.Select(sf => sf.DataSource).Distinct().ToList();
            return dataSources.Count == 1 ? dataSources[0] : null;
        }
    }
}
