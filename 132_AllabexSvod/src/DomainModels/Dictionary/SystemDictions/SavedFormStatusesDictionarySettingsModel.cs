using System;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the settings of the statuses of the saved forms (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class SavedFormStatusesDictionarySettingsModel : BaseDictionaryModel
    {
        public SavedFormStatusesDictionarySettingsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Checks the settings of the statuses of the saved forms before they are saved.</summary>
        public Allabex.Svod.Utils.Validation.ObjectValidateResult Validate()
        {
            throw new NotSupportedException("What makes the settings of the statuses of the saved forms valid is shown in no part.");
        }
    }
}
