using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the export of the CSR filters to the files of the document exchange. The identifier names the dictionary, the records and the folder.
    /// </summary>
    public class CsrFilterExportModel : BaseModel, IAsyncModel
    {
        private readonly string m_tempFolder = Path.Combine(Path.GetTempPath(), "" + Guid.NewGuid().ToString("N"));

        public CsrFilterExportModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
        {
        }

        public BaseDictionaryExportIdentifier OutcomeIdentifier { get; private set; }

        IOutcomeIdentifier IAsyncModel.OutcomeIdentifier => OutcomeIdentifier;

        /// <summary>The errors the last export met (empty when none).</summary>
        public string ErrorProtocol { get; private set; } = string.Empty;

        public Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (outcomeIdentifier != null)
                OutcomeIdentifier = (BaseDictionaryExportIdentifier)outcomeIdentifier;
            return Task.CompletedTask;
        }

        public Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult<ISaveResult>(new SvodSaveResult());
        }

        /// <summary>The export of the filters <paramref name="links"/>.</summary>
        public Task<List<string>> Export2Async(List<int> links, IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The format of the exchange files of the CSR filters is not known.");
        }

        /// <summary>Deletes the working folder of the export (the files it prepared before they were packed or copied).</summary>
        public void ClearTempFolder()
        {
            if (Directory.Exists(m_tempFolder))
                Directory.Delete(m_tempFolder, true);
        }
    }
}
