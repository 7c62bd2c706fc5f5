using System;
using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Dictionary
{
    /// <summary>
    /// The model of the export of the schemes of the dictionaries checked (DictionaryEODExportIdentifier).
    /// </summary>
    public class DictionaryEODExportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public DictionaryEODExportIdentifier OutcomeIdentifier { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>Exports the schemes of the dictionaries of the <paramref name="links"/>.</summary>
        public void Export(IBackgroundHandler bgHandler, List<int> links)
        {
            throw new NotSupportedException("Формат файлов обмена схем справочников не известен.");
        }
    }
}
