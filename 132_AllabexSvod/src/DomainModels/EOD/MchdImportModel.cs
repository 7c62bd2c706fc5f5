using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the list of the machine-readable powers of attorney (MCHD) imported, and of
    /// their import from files.
    /// </summary>
    public class MchdImportModel : BaseDictionaryModel
    {
        public MchdImportModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The record of the link (null: none).</summary>
        public DataRow GetRecord(int link)
        {
            return GetRecord(link, null);
        }

        /// <summary>Imports the power-of-attorney files; the report of the import (empty: none).</summary>
        public Task<string> ImportMchdAsync(string[] fileNames, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The layout of the MCHD files and where their records go are not known.");
        }
    }
}
