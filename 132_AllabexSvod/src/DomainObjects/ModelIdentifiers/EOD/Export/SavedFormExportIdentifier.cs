using System;
using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Export
{
    /// <summary>
    /// One export of the saved reports <see cref="SavedFormLinks"/>; <see cref="Guid"/> keys the
    /// progress messages of the run.
    /// </summary>
    public class SavedFormExportIdentifier : IOutcomeIdentifier
    {
        public Guid Guid { get; set; }

        public List<int> SavedFormLinks { get; set; }
    }
}
