using System;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The import of universal dictionaries from the files of their export: the analysis of a file
    /// and its import; the layout of those files no file shows, so both refuse.
    /// </summary>
    public class UniDictImportModel : BaseModel, ISimpleModel
    {
        public UniDictImportModel(BaseModelDeps baseModelDeps)
            : base(baseModelDeps)
        {
        }

        /// <summary>Reads the dictionaries of the file (the argument: its path) for the view to show.</summary>
        public bool Analyze(IBackgroundHandler backgroundHandler, out object result, params object[] arguments)
        {
            throw new NotSupportedException("The file layout of an exported universal dictionary is not known");
        }

        /// <summary>Imports the dictionaries analysed; the result is the save result with its protocol.</summary>
        public bool Import(IBackgroundHandler backgroundHandler, out object result, params object[] arguments)
        {
            throw new NotSupportedException("The file layout of an exported universal dictionary is not known");
        }

        /// <summary>The import writes in <see cref="Import"/>; nothing is left to save.</summary>
        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
