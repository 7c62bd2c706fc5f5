using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.SavedForm.Export
{
    /// <summary>
    /// The model of the writing of the exported reports to a file.
    /// </summary>
    public class SavedFormExportWriteToFileModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The outcome of the exchange script the step works on.</summary>
        public Allabex.Core.EOD.Models.EodOutcome Outcome { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
