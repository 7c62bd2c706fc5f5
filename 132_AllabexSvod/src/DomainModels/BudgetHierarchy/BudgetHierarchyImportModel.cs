using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.BudgetHierarchy
{
    /// <summary>
    /// The model of the import of the tree of organisations and budgets from a file: the analysis
    /// of the file, then its import (the result: an SvodSaveResult with the protocol). The format
    /// of the file is shown in no file, so both refuse.
    /// </summary>
    public class BudgetHierarchyImportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>Reads the file (the first argument) and shows what it holds.</summary>
        public bool Analyze(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            throw new NotSupportedException("Формат файла импорта дерева организаций и бюджетов неизвестен");
        }

        /// <summary>Imports what the analysed file holds.</summary>
        public bool Import(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            throw new NotSupportedException("Формат файла импорта дерева организаций и бюджетов неизвестен");
        }
    }
}
