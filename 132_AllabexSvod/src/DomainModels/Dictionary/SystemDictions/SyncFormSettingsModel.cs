using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the settings of the synchronisation of the forms (entity SYNC_FORM_SETTINGS): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("SYNC_FORM_SETTINGS")]
    public class SyncFormSettingsModel : BaseDictionaryModel
    {
        public SyncFormSettingsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own column (IS_NEW): dbo.sync_form_settings_get.</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.sync_form_settings_get";
            return identifier;
        }

        /// <summary>The synchronisation is run by the task scheduler, not from the screen.</summary>
        public bool IsSyncFromPlanner { get; set; }

        /// <summary>The messages of the last synchronisation, one a line (null: none run).</summary>
        public System.Collections.Generic.List<string> SyncResultList { get; private set; }

        /// <summary>Reads the settings of the synchronisation (the records of the list).</summary>
        public System.Threading.Tasks.Task BuildAsync(System.IProgress<Allabex.Core.Multithreading.ProgressInfo> progress = null, System.Threading.CancellationToken cancellationToken = default)
        {
            return ReloadAsync(Identifier, cancellationToken);
        }

        /// <summary>Synchronises the forms by the settings read.</summary>
        public System.Threading.Tasks.Task SyncFormAsync(System.IProgress<Allabex.Core.Multithreading.ProgressInfo> progress = null, System.Threading.CancellationToken cancellationToken = default)
        {
            throw new System.NotSupportedException("The protocol of the service the forms are synchronised with is shown in no file.");
        }

        /// <summary>Synchronises the forms by the settings read.</summary>
        public void SyncForm(Allabex.Core.Multithreading.IBackgroundHandler bgHandler)
        {
            throw new System.NotSupportedException("The protocol of the service the forms are synchronised with is shown in no file.");
        }
    }
}
