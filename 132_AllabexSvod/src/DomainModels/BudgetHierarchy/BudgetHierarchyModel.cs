using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.BudgetHierarchy
{
    /// <summary>
    /// The model of the screen that shows (and lets one choose from) the tree of organisations and
    /// budgets: its outcome is the tree of the version shown with the list of the tree's versions.
    /// Nothing is saved through it.
    /// </summary>
    public class BudgetHierarchyModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The tree of the version shown and the list of versions.</summary>
        public BudgetHierarchyOutcome Outcome { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
