using System;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the packages of the forms: the records of the base dictionary list. The navigator opens it by no
    /// entity, so the model names its own (the navigator's code).
    /// </summary>
    [KnownEntityID("DICTIONARY_FORM_PACKAGE")]
    public class FormPackageDictionaryModel : BaseDictionaryModel
    {
        public FormPackageDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Writes the package of forms out as files into the folder <paramref name="directoryName"/>.</summary>
        public void ExportPackage(IBackgroundHandler bgHandler, string directoryName)
        {
            throw new NotSupportedException("The files a package of forms is exported as are shown in no part.");
        }
    }
}
