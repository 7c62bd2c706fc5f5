using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the settings of the imports from Excel (entity EXCEL_IMPORT_SETTINGS): the records of the base dictionary list
    /// with their own columns (the folder PATH, the form and the organisation and budget picked; dbo.excel_import_settings_get,
    /// written by dbo.excel_import_settings_save).
    /// </summary>
    [KnownEntityID("EXCEL_IMPORT_SETTINGS")]
    public class ExcelImportSettingsModel : BaseDictionaryModel
    {
        public ExcelImportSettingsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.excel_import_settings_get";
            return identifier;
        }

        protected override string SaveProcedure => "dbo.excel_import_settings_save";

        /// <summary>
        /// The messages the transformations of an import of Excel files under these settings left, each with the file it
        /// is about (the key); the jobs add them to the protocol of each file.
        /// </summary>
        public List<KeyValuePair<string, string>> TransformLog { get; } = new List<KeyValuePair<string, string>>();

        /// <summary>The key the model is kept under while a job works with it.</summary>
        public Allabex.Core.DomainModels.Storage.ModelKey Key => new Allabex.Core.DomainModels.Storage.ModelKey(GetType(), DataSource, EntityID, OutcomeIdentifier);

        /// <summary>Whether a model of these settings is kept (<see cref="Store"/>) under <see cref="Key"/>.</summary>
        public bool IsModelStored()
        {
            return Allabex.Core.DomainModels.Storage.OutcomeInfoStorage.GetInstance(Key).Get(Key) != null;
        }

        /// <summary>
        /// Keeps the model (as the outcome of an outcome info) under <see cref="Key"/> in the outcome storage while the job works
        /// with it; the job takes it out of that storage when it is done.
        /// </summary>
        public void Store()
        {
            Allabex.Core.DomainModels.Storage.OutcomeInfoStorage.Store(Key, new Allabex.Core.Views.Objects.BaseViewableOutcomeInfo { Outcome = this, DataSource = DataSource });
        }
    }
}
