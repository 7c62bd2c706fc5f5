using System;
using System.Collections.Generic;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict
{
    /// <summary>
    /// The universal dictionaries (<see cref="BaseSvodExportIdentifier.Links"/>) to export, only the
    /// rows <see cref="SelectedRows"/> when given: with or without their rows and settings; on load
    /// the receiver deletes or closes (as of <see cref="CloseDate"/>) the rows the file lacks.
    /// </summary>
    public class UniDictExportIdentifier : BaseSvodExportIdentifier
    {
        public List<int> SelectedRows { get; set; }

        public bool ExportOnlyStructure { get; set; }

        public bool ExportWithSettings { get; set; }

        public bool DelNotExistsRow { get; set; }

        public bool CloseNotExistsRow { get; set; }

        public DateTime? CloseDate { get; set; }
    }
}
