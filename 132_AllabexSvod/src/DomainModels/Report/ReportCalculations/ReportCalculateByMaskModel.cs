using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Validation;

namespace Allabex.Svod.DomainModels.Report.ReportCalculations
{
    /// <summary>
    /// The model of the calculation of saved forms by a mask of tables ("досчет"): the saved forms of
    /// its identifier and the mask the user enters.
    /// </summary>
    public class ReportCalculateByMaskModel : ISimpleModel
    {
        public ReportCalculateByMaskModel()
        {
        }

        public ReportCalculateByMaskModel(ReportCalculateByMaskIdentifier identifier)
        {
            OutcomeIdentifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ReportCalculateByMaskIdentifier OutcomeIdentifier { get; set; }

        /// <summary>Mask of the codes of the tables to calculate.</summary>
        public string TabMask { get; set; }

        /// <summary>
        /// Checks that there are saved forms to calculate and a mask of tables; the messages say what
        /// is missing.
        /// </summary>
        public ObjectValidateResult Validate()
        {
            var result = new ObjectValidateResult();
            if (OutcomeIdentifier == null || OutcomeIdentifier.SavedForms == null || OutcomeIdentifier.SavedForms.Count == 0)
            {
                result.IsValid = false;
                result.Messages.Add("Не выбраны отчеты для досчета");
            }
            if (string.IsNullOrWhiteSpace(TabMask))
            {
                result.IsValid = false;
                result.Messages.Add("Не указана маска таблиц");
            }
            return result;
        }

        /// <summary>
        /// Calculates the tables of the mask in the saved forms (with a backup of their data first when
        /// <paramref name="makeBackUp"/>); the messages of the calculation.
        /// </summary>
        public List<string> Calculate(bool makeBackUp)
        {
            throw new System.NotSupportedException("Досчет отчетов по маске таблиц выполняется процедурой сервера, которую не называет ни один файл");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
