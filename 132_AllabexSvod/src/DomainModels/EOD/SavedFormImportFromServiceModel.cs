using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the import of the form reports from the exchange service: the log of the
    /// import (the records of its entity) and the import itself, which refuses as the protocol of
    /// the service is not known.
    /// </summary>
    public class SavedFormImportFromServiceModel : BaseDictionaryModel
    {
        private const string PROTOCOL_NOT_KNOWN = "The protocol of the service the form reports are imported from is not known.";

        public SavedFormImportFromServiceModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Imports the form reports waiting in the service; the protocol of the import.</summary>
        public Task<string> GetDataAsync(CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(PROTOCOL_NOT_KNOWN);
        }

        /// <summary>Imports the form reports waiting in the service into <paramref name="dataSource"/>; the protocol of the import.</summary>
        public string GetData(object backgroundHandler, object identifier, object files, object context, DataSource dataSource)
        {
            throw new NotSupportedException(PROTOCOL_NOT_KNOWN);
        }
    }
}
