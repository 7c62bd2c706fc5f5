using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;

namespace Allabex.Svod.DomainModels.Generator
{
    /// <summary>
    /// The model of the editor of a new report form's structure (a new form from an Excel workbook):
    /// the form it makes (<see cref="Identifier"/>, its link once saved). What the editor makes of the
    /// workbook and how it is stored is shown nowhere, so saving is not done.
    /// </summary>
    public class ReportStructEditModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The form the editor makes.</summary>
        public ReportStructIdentifier Identifier { get; set; } = new ReportStructIdentifier();

        public ISaveResult Save(object saveParameters)
        {
            throw new NotSupportedException("Состав структуры формы, создаваемой из книги Excel, не известен.");
        }
    }
}
