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
    /// The model of the import of dictionary records from the files of the document exchange: the analysis of a file, then its import.
    /// </summary>
    public class BaseDictionaryImportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public BaseDictionaryExportIdentifier OutcomeIdentifier { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>Reads the file (the first argument) and shows what it holds.</summary>
        public bool Analyze(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            throw new NotSupportedException("The format of the exchange files of the dictionaries is not known.");
        }

        /// <summary>Imports what the analysed file holds.</summary>
        public bool Import(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            throw new NotSupportedException("The format of the exchange files of the dictionaries is not known.");
        }
    }
}
