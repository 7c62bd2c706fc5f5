using System;
using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the export of a document to the files of SUFD (the treasury's document system).
    /// </summary>
    public class ExportSufdModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public BaseSvodExportIdentifier OutcomeIdentifier { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>Writes the document <paramref name="link"/> to a SUFD file; the name of the file.</summary>
        public string ExportSufd(IBackgroundHandler bgHandler, int link)
        {
            throw new NotSupportedException("The format of the SUFD files is not known.");
        }
    }
}
