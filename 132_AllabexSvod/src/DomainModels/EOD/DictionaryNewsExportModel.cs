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
    /// The model of the export of the news dictionary.
    /// </summary>
    public class DictionaryNewsExportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public BaseSvodExportIdentifier OutcomeIdentifier { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>Exports the news <paramref name="links"/>. The names of the files written.</summary>
        public IEnumerable<string> Export2(IBackgroundHandler bgHandler, List<int> links)
        {
            throw new NotSupportedException("The format of the exchange files of the news is not known.");
        }
    }
}
