using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report
{
    /// <summary>
    /// The model of the import of report forms from a file: the analysis of the file and the import of the forms found in it.
    /// </summary>
    public class ReportFormImportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>Reads the file of the report forms to import (its path is the first argument).</summary>
        public bool Analyze(IBackgroundHandler bgHandler, out object result, params object[] arguments)
        {
            throw new NotSupportedException("The format of the exchange files of the report forms is not known.");
        }

        /// <summary>Imports the analysed report forms; the result is the save result.</summary>
        public bool Import(IBackgroundHandler bgHandler, out object result, params object[] arguments)
        {
            throw new NotSupportedException("The format of the exchange files of the report forms is not known.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
