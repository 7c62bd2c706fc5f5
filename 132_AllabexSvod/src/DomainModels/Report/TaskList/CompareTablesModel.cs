using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The model of the comparison of the tables of reports.
    /// </summary>
    public class CompareTablesModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The Excel files the tables of the compared reports are written to (deleted when the screen closes).</summary>
        public System.Collections.Generic.List<string> FileNames { get; } = new System.Collections.Generic.List<string>();

        /// <summary>The saved forms the comparison opened.</summary>
        public System.Collections.Generic.List<Allabex.Svod.DomainModels.Report.SavedForm.SavedFormModel> SFModelsList { get; } =
            new System.Collections.Generic.List<Allabex.Svod.DomainModels.Report.SavedForm.SavedFormModel>();

        /// <summary>Writes the tables of the compared reports to Excel files (<see cref="FileNames"/>).</summary>
        public void CreateExcelFiles(Allabex.Core.Multithreading.IBackgroundHandler bgHandler)
        {
            throw new System.NotSupportedException("How the tables of the compared reports are written to Excel files is shown in no part.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
