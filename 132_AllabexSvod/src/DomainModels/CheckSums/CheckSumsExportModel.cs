using System;
using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.CheckSums
{
    /// <summary>
    /// The model of the export of control-sum rules to the files or SQL scripts of the document exchange.
    /// </summary>
    public class CheckSumsExportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public CheckSumsExportIdentifier OutcomeIdentifier { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>Writes the rules of the groups or forms <paramref name="links"/>. The names of the files written.</summary>
        public IEnumerable<string> Export2(IBackgroundHandler bgHandler, List<int> links)
        {
            throw new NotSupportedException("The format of the exchange scripts of control-sum rules is not known.");
        }

        /// <summary>Loads what the export of the identifier takes (on the calling thread, as <see cref="GetDataAsync"/>).</summary>
        public void Build(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("The format of the exchange scripts of control-sum rules is not known.");
        }

        /// <summary>Loads what the export of the identifier takes.</summary>
        public System.Threading.Tasks.Task GetDataAsync(IProgress<ProgressInfo> progress, System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The format of the exchange scripts of control-sum rules is not known.");
        }

        /// <summary>Writes the objects <paramref name="links"/>; the names of the files written.</summary>
        public System.Threading.Tasks.Task<IEnumerable<string>> Export2Async(List<int> links, IProgress<ProgressInfo> progress, System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The format of the exchange scripts of control-sum rules is not known.");
        }
    }
}
