using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.SavedForm.Import
{
    /// <summary>
    /// The model of the list of the imported reports.
    /// </summary>
    public class SavedFormImportShowListModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The outcome of the exchange script the step works on.</summary>
        public Allabex.Core.EOD.Models.EodOutcome Outcome { get; set; }

        /// <summary>Background command: the dictionaries and data schemas of the reports of the chosen rows (parameters: rows, the analysed data).</summary>
        public bool GetDictionaries(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, out object result, params object[] parameters)
        {
            throw new System.NotSupportedException("The format of the files of imported reports (their dictionaries and data schemas) is shown in no file.");
        }

        /// <summary>Background command: analyses the files (parameters: the files); the result is the data of each task, by the task's link.</summary>
        public bool Analyze(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, out object result, params object[] parameters)
        {
            throw new System.NotSupportedException("The format of the files of imported reports is shown in no file.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
