using System.Collections.Generic;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm
{
    /// <summary>
    /// The saved forms whose comments to the cells the comments screen shows.
    /// </summary>
    public class SavedFormShowCommentsIdentifier : IOutcomeIdentifier
    {
        public SavedFormShowCommentsIdentifier()
        {
            SavedForms = new List<ISavedFormInfo>();
        }

        public SavedFormShowCommentsIdentifier(IEnumerable<ISavedFormInfo> savedForms)
        {
            SavedForms = new List<ISavedFormInfo>(savedForms);
        }

        public List<ISavedFormInfo> SavedForms { get; set; }
    }
}
