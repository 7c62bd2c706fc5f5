using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The model of the start of the consolidated (svod) calculation of a report.
    /// </summary>
    public class ReportSvodCalcModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>
        /// Starts the calculation with the parameters of the screen; the result's ErrorID is the code
        /// the screen shows (negative: not started).
        /// </summary>
        public SvodSaveResult StartCalculation(object[] parameters)
        {
            throw new System.NotSupportedException("Сводный расчет запускается процедурой сервера, которую не называет ни один файл");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
