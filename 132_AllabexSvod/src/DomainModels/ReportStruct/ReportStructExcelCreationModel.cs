using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;

namespace Allabex.Svod.DomainModels.ReportStruct
{
    /// <summary>
    /// The model of the creation of a report form from an Excel workbook: the form it makes (its link
    /// once saved).
    /// </summary>
    public class ReportStructExcelCreationModel : ISimpleModel
    {
        public ReportStructExcelCreationModel()
        {
            OutcomeIdentifier = new ReportStructIdentifier();
        }

        public ReportStructExcelCreationModel(ReportStructIdentifier identifier)
        {
            OutcomeIdentifier = identifier;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The form made (its link once saved).</summary>
        public ReportStructIdentifier OutcomeIdentifier { get; set; }

        /// <summary>Creates the form from the workbook.</summary>
        public ISaveResult Save(object saveParameters)
        {
            throw new System.NotSupportedException("Разметку книги Excel, из которой создается форма отчета, не показывает ни один файл");
        }
    }
}
