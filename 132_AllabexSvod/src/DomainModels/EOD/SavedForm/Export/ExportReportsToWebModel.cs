/*
 * Keeps the data source and entity of a transfer of saved reports to the web; the transfer always
 * throws NotSupportedException and saving writes nothing.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.SavedForm.Export
{
    /// <summary>
    /// The model of the transfer of saved reports to the web.
    /// </summary>
    public class ExportReportsToWebModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>
        /// Any call ends in NotSupportedException, so the work of the background handler fails
        /// instead of sending reports.
        /// </summary>
        public void ExportReports(Allabex.Core.Multithreading.IBackgroundHandler bgHandler)
        {
            throw new System.NotSupportedException("The protocol of the web server reports are sent to (an outside system) is shown in no file.");
        }

        /// <summary>
        /// Ignores saveParameters and returns a new SvodSaveResult without writing anything.
        /// </summary>
        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
