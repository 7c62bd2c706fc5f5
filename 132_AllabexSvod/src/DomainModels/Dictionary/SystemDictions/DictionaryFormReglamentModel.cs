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
    /// The list of the regulations of the forms (entity SVOD_DICT_FORM_REGLAMENT): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("SVOD_DICT_FORM_REGLAMENT")]
    public class DictionaryFormReglamentModel : BaseDictionaryModel
    {
        public DictionaryFormReglamentModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
