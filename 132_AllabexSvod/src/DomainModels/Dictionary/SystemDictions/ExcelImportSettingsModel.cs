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

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the settings of the imports from Excel (entity EXCEL_IMPORT_SETTINGS): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("EXCEL_IMPORT_SETTINGS")]
    public class ExcelImportSettingsModel : BaseDictionaryModel
    {
        public ExcelImportSettingsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The key the model is kept under while a job works with it.</summary>
        public Allabex.Core.DomainModels.Storage.ModelKey Key => new Allabex.Core.DomainModels.Storage.ModelKey(GetType(), DataSource, EntityID, OutcomeIdentifier);
    }
}
