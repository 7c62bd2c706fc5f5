using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct
{
    /// <summary>
    /// A report form whose structure the form structure screen opens: its link (a new form: a fake
    /// link, made as a copy of <see cref="LinkCopyFrom"/> when given).
    /// </summary>
    public class ReportStructIdentifier : IOutcomeIdentifier
    {
        public int Link { get; set; }

        /// <summary>Form a new one is copied from.</summary>
        public int? LinkCopyFrom { get; set; }
    }
}
