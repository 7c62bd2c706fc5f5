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
    /// The model of the import of the dictionaries of the BFT service: the list of the dictionaries (<see cref="Tree"/>) and the log of the import (the records of its entity).
    /// </summary>
    public class BFTDictImportModel : BaseDictionaryModel
    {
        private const string PROTOCOL_NOT_KNOWN = "The protocol of the BFT service is not known.";

        public BFTDictImportModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The model the scheduled import makes where no container gives it (<see cref="SvodStaticModelProvider"/>).</summary>
        public BFTDictImportModel()
            : this(new BaseModelDeps(), new LoadDataProxy())
        {
        }

        /// <summary>The dictionaries that can be imported (the second table of the list read; null: none).</summary>
        public DataTable Tree => LocalDbOutcome?.Data != null && LocalDbOutcome.Data.Tables.Count > 1 ? LocalDbOutcome.Data.Tables[1] : null;

        /// <summary>Imports a dictionary from the BFT service.</summary>
        public static void ImportDiction(IBackgroundHandler bgHandler, BFTImportContext context)
        {
            throw new NotSupportedException(PROTOCOL_NOT_KNOWN);
        }

        /// <summary>Imports the dictionaries of the codes (null: the ones the identifier names).</summary>
        public Task ImportDictionAsync(List<string> codes, CancellationToken cancellationToken)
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

            public string DictCode { get; set; }

            public DateTime StartDate { get; set; }

            public DateTime EndDate { get; set; }

            public string ServiceUrl { get; set; }

            public int DictCheckCount { get; set; }

            public int DictCheckInterval { get; set; }

            public WebProxy Proxy { get; set; }

            /// <summary>The object the current log message is about.</summary>
            public string ObjectDescription { get; set; }

            public Action<BFTImportContext, string> OnSaveLogMessage { get; set; }
        }
    }
}
