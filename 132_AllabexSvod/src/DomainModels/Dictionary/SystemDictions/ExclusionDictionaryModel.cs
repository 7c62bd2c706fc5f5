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
    /// The list of the exclusions (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class ExclusionDictionaryModel : BaseDictionaryModel
    {
        public ExclusionDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>
        /// Fills the columns of the rows (by their links) the entity fills from other dictionaries;
        /// which columns and from where, no file shows.
        /// </summary>
        public void AutoFill(IBackgroundHandler backgroundHandler, Dictionary<int, DataRow> rows)
        {
            AutoFillAsync(rows, CancellationToken.None).GetAwaiter().GetResult();
        }

        public Task AutoFillAsync(Dictionary<int, DataRow> rows, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("Which columns of an extended dictionary are filled automatically, and from where, is not known");
        }
    }
}
