using System;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Import
{
    /// <summary>
    /// The import of reports from the financial control service for the reporting date <see cref="Date"/>.
    /// </summary>
    public class FinControlImportIdentifier : IOutcomeIdentifier
    {
        public DateTime Date { get; set; }
    }
}
