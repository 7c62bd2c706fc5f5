using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the import of the files of SUFD (the treasury's document system): the list of
    /// the documents the files hold, their import with the organization and budget chosen.
    /// </summary>
    public class ImportSufdModel : BaseDictionaryModel
    {
        public ImportSufdModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Reads the documents of the SUFD files into the list.</summary>
        public DataSet AnalyzeFiles(IBackgroundHandler bgHandler, List<string> files)
        {
            throw new NotSupportedException("The format of the SUFD files is not known.");
        }

        /// <summary>Imports the documents of the rows; the protocol of the import (HTML).</summary>
        public string Import(IBackgroundHandler bgHandler, List<DataRow> rows)
        {
            throw new NotSupportedException("The format of the SUFD files is not known.");
        }
    }
}
