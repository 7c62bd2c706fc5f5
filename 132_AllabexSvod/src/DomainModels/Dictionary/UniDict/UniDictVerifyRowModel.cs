using System;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The list of the rows of the universal dictionaries to verify (entity DICT_VERIFY_ROW): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICT_VERIFY_ROW")]
    public class UniDictVerifyRowModel : BaseDictionaryModel
    {
        public UniDictVerifyRowModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Reads the rows of the universal dictionary <paramref name="dictionLink"/> that are checked on this screen.</summary>
        public void GetUniDictRows(IBackgroundHandler bgHandler, int dictionLink)
        {
            throw new NotSupportedException("Which rows of a universal dictionary are checked, and how, is shown in no part.");
        }
    }
}
