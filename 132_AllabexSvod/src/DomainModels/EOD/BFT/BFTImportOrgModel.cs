using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.EOD.BFT
{
    /// <summary>
    /// The model of the synchronisation of the organisations with the register of the budget-funded
    /// institutions (UBP) of the BFT service: the list of the organisations (the records of its
    /// entity) and their synchronisation, which refuses as the protocol of the service is not known.
    /// </summary>
    public class BFTImportOrgModel : BaseDictionaryModel
    {
        private const string PROTOCOL_NOT_KNOWN = "The protocol of the BFT service is not known.";

        public BFTImportOrgModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Reads the list of the organisations.</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            ReloadAsync(Identifier).GetAwaiter().GetResult();
        }

        /// <summary>Synchronises the organisations of the links with the register; the protocol.</summary>
        public DataTable SyncDataUBP(IBackgroundHandler backgroundHandler, List<int> links)
        {
            throw new NotSupportedException(PROTOCOL_NOT_KNOWN);
        }

        /// <summary>Synchronises the organisations of the links with the register.</summary>
        public Task SyncDataUBPAsync(List<int> links, IBackgroundHandler backgroundHandler = null, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(PROTOCOL_NOT_KNOWN);
        }

        /// <summary>Synchronises the organisations with the register for the period of the changes.</summary>
        public void SyncDataUBPPeriod(IBackgroundHandler backgroundHandler)
        {
            throw new NotSupportedException(PROTOCOL_NOT_KNOWN);
        }

        /// <summary>Synchronises the organisations with the register for the period of the changes.</summary>
        public Task SyncDataUBPPeriodAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException(PROTOCOL_NOT_KNOWN);
        }
    }
}
