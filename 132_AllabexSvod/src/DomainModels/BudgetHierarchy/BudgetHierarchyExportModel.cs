using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.BudgetHierarchy
{
    /// <summary>
    /// The model of the export of versions of the tree of organisations and budgets into the
    /// folder of its identifier. The format of the export files is shown in no file, so the export
    /// refuses.
    /// </summary>
    public class BudgetHierarchyExportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What is exported and where to.</summary>
        public BudgetHierarchyExportIdentifier OutcomeIdentifier { get; set; }

        /// <summary>Exports the versions <paramref name="checkedLinks"/> of the tree.</summary>
        public void Export(IBackgroundHandler bgHandler, List<int> checkedLinks)
        {
            throw new NotSupportedException("Формат файлов экспорта дерева организаций и бюджетов неизвестен");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
