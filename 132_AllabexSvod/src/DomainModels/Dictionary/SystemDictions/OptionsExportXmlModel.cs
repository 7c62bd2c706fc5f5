using System;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the options exported as XML (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class OptionsExportXmlModel : BaseDictionaryModel
    {
        public OptionsExportXmlModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Writes the options out as XML files into the folder <paramref name="directoryName"/>.</summary>
        public void ExportOptions(IBackgroundHandler bgHandler, string directoryName)
        {
            throw new NotSupportedException("The XML form the options are exported in is shown in no part.");
        }

        /// <summary>The options of the record <paramref name="link"/> as XML text.</summary>
        public string OpenOptions(IBackgroundHandler bgHandler, int link)
        {
            throw new NotSupportedException("The XML form the options are exported in is shown in no part.");
        }

        /// <summary>Saves the options the XML text <paramref name="options"/> holds.</summary>
        public void SaveOptions(IBackgroundHandler bgHandler, string options)
        {
            throw new NotSupportedException("The XML form the options are exported in is shown in no part.");
        }
    }
}
