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
    /// The model of the export of the records of a dictionary to the files of the document exchange. The identifier names the dictionary, the records and the folder.
    /// </summary>
    public class BaseDictionaryExportModel : BaseModel, IAsyncModel
    {
        private readonly string m_tempFolder = Path.Combine(Path.GetTempPath(), "" + Guid.NewGuid().ToString("N"));

        public BaseDictionaryExportModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
        {
        }

        public BaseDictionaryExportIdentifier OutcomeIdentifier { get; private set; }

        IOutcomeIdentifier IAsyncModel.OutcomeIdentifier => OutcomeIdentifier;

        /// <summary>The dictionary the export reads on the server (its extra parameters name the table read).</summary>
        public BaseDictionaryExportIdentifier RemoteIdentifier { get; } = new BaseDictionaryExportIdentifier();

        /// <summary>The dictionary the export reads in the local database (its extra parameters name the table read and its descriptions).</summary>
        public BaseDictionaryExportIdentifier LocalDbIdentifier { get; } = new BaseDictionaryExportIdentifier();

        /// <summary>The input parameters of the command that reads the local database.</summary>
        public Dictionary<string, object> LocalDbCommandInputParameters { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Rebuilds the local database's parameters and the descriptions of its tables ("TableDescriptions")
        /// for the table <see cref="LocalDbIdentifier"/> names.
        /// </summary>
        public void UpdateLocalDbParametersAndTableDescriptions()
        {
            throw new NotSupportedException("The parameters and the table descriptions of the local database of a dictionary export are shown in no part.");
        }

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

        /// <summary>The export of the dictionaries of the regulatory acts (the RRO dictionaries).</summary>
        public Task<List<string>> Export2Async(List<int> links, IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The format of the exchange files of the RRO dictionaries is not known.");
        }

        /// <summary>The export of the organisations for 1C.</summary>
        public Task<List<string>> ExportOrg1CAsync(List<int> links, IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The format of the exchange files of the organisations for 1C is not known.");
        }

        /// <summary>The export of the records of any other dictionary.</summary>
        public Task<List<string>> ExportAsync(List<int> links, IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The format of the exchange files of the dictionaries is not known.");
        }

        /// <summary>Deletes the working folder of the export (the files it prepared before they were packed or copied).</summary>
        public void ClearTempFolder()
        {
            if (Directory.Exists(m_tempFolder))
                Directory.Delete(m_tempFolder, true);
        }
    }
}
