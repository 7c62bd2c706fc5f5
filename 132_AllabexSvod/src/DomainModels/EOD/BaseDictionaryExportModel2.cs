using System;
using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the export of the records of a dictionary to the files of the document exchange (old generation).
    /// </summary>
    public class BaseDictionaryExportModel2 : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public BaseDictionaryExportIdentifier2 OutcomeIdentifier { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>Exports the organisations <paramref name="links"/> for 1C. The names of the files written.</summary>
        public IEnumerable<string> ExportOrg1C(IBackgroundHandler bgHandler, List<int> links)
        {
            throw new NotSupportedException("The format of the exchange files of the organisations for 1C is not known.");
        }

        /// <summary>Exports the records <paramref name="links"/> of the RRO dictionaries. The names of the files written.</summary>
        public IEnumerable<string> Export2(IBackgroundHandler bgHandler, List<int> links)
        {
            throw new NotSupportedException("The format of the exchange files of the RRO dictionaries is not known.");
        }

        /// <summary>Exports the records <paramref name="links"/>. The names of the files written.</summary>
        public IEnumerable<string> Export(IBackgroundHandler bgHandler, List<int> links)
        {
            throw new NotSupportedException("The format of the exchange files of the dictionaries is not known.");
        }
    }
}
