using System;
using System.Collections.Generic;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The export of universal dictionaries (<see cref="UniDictExportIdentifier"/>) to files; the
    /// layout of those files no file shows, so the export refuses.
    /// </summary>
    public class UniDictExportModel : BaseModel, ISimpleModel
    {
        public UniDictExportModel(BaseModelDeps baseModelDeps)
            : base(baseModelDeps)
        {
        }

        public UniDictExportIdentifier OutcomeIdentifier => (UniDictExportIdentifier)Identifier;

        /// <summary>Writes the dictionaries of the links to files; the names of the files written.</summary>
        public List<string> Export2(IBackgroundHandler backgroundHandler, List<int> links)
        {
            throw new NotSupportedException("The file layout of an exported universal dictionary is not known");
        }

        /// <summary>Loads what the export of the identifier takes (on the calling thread, as <see cref="GetDataAsync"/>).</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            throw new NotSupportedException("The file layout of an exported universal dictionary is not known");
        }

        /// <summary>Loads what the export of the identifier takes.</summary>
        public System.Threading.Tasks.Task GetDataAsync(IProgress<ProgressInfo> progress, System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The file layout of an exported universal dictionary is not known");
        }

        /// <summary>Writes the dictionaries of the links to files; the names of the files written.</summary>
        public System.Threading.Tasks.Task<List<string>> Export2Async(List<int> links, IProgress<ProgressInfo> progress, System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException("The file layout of an exported universal dictionary is not known");
        }

        /// <summary>An export keeps nothing to save.</summary>
        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
