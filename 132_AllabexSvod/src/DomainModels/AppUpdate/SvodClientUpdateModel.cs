/*
 * Keeps the identifier it was last reloaded with and saves nothing, since a save returns a new
 * SvodSaveResult. Each of the three update steps throws NotSupportedException before doing any
 * work, so a caller meets it as an exception, not as a result code.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The model of the client's update dialog: connects to the update service, checks for a new
    /// version of the client and downloads it.
    /// </summary>
    public class SvodClientUpdateModel : BaseModel, IAsyncModel
    {
        public SvodClientUpdateModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
        {
        }

        public IOutcomeIdentifier OutcomeIdentifier { get; private set; }

        public Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            // Cancellation is checked only on entry, because the rest runs synchronously.
            cancellationToken.ThrowIfCancellationRequested();
            // A null identifier keeps the one from the previous reload, so a first reload with
            // null leaves it null.
            if (outcomeIdentifier != null)
                OutcomeIdentifier = outcomeIdentifier;
            return Task.CompletedTask;
        }

        public Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // The result is returned as an already completed task, because nothing is written.
            return Task.FromResult<ISaveResult>(new SvodSaveResult());
        }

        public Task<UpdateOperationResult<SvodConnectResultCode>> ConnectToServerAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The protocol of the application's update service is not known.");
        }

        public Task<UpdateOperationResult<SvodCheckUpdatesResultCode>> CheckUpdatesAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The protocol of the application's update service is not known.");
        }

        public Task<UpdateOperationResult<SvodDownloadResultCode>> DownloadUpdatesAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The protocol of the application's update service is not known.");
        }
    }
}
