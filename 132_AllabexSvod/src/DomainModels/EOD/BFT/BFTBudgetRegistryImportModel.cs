using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.EOD.BFT
{
    /// <summary>
    /// The model of the import of the budget registry of the BFT service: the log of the import (the records of its entity).
    /// </summary>
    public class BFTBudgetRegistryImportModel : BaseDictionaryModel
    {
        private const string PROTOCOL_NOT_KNOWN = "The protocol of the BFT service is not known.";

        public BFTBudgetRegistryImportModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Imports the budget registry of the year from the BFT service.</summary>
        public static void ImportBudgetRegistry(IBackgroundHandler bgHandler, BFTImportContext context)
        {
            throw new NotSupportedException(PROTOCOL_NOT_KNOWN);
        }

        /// <summary>Imports the budget registry of the year.</summary>
        public Task ImportBudgetRegistryAsync(int year, CancellationToken cancellationToken)
        {
            throw new NotSupportedException(PROTOCOL_NOT_KNOWN);
        }

        /// <summary>
        /// What an import works with: its data source, the identifier of its run, the service and
        /// proxy, and where its log messages go.
        /// </summary>
        public class BFTImportContext
        {
            public DataSource DataSource { get; set; }

            public Guid Id { get; set; }

            public int Year { get; set; }

            public WebProxy Proxy { get; set; }

            /// <summary>The object the current log message is about.</summary>
            public string ObjectDescription { get; set; }

            public Action<BFTImportContext, string> OnSaveLogMessage { get; set; }
        }
    }
}
