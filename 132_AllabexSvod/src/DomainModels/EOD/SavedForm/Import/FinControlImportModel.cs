using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.EOD.ExchangeAdapters;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.SavedForm.Import
{
    /// <summary>
    /// The model of the import of reports from the financial control service: takes the report of a
    /// form of an organisation from the service into a file, then imports the file.
    /// </summary>
    public class FinControlImportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>Takes the report of the form <paramref name="formCode"/> of <paramref name="organization"/> from the service; the name of the file it was written to.</summary>
        public string ImportFromFincontrol(FinControlOrganizationDescription organization, string formCode)
        {
            throw new NotSupportedException("The protocol of the financial control service is not known.");
        }

        /// <summary>Imports the report file <paramref name="fileName"/> taken from the service.</summary>
        public void ImportFile(IBackgroundHandler bgHandler, FinControlOrganizationDescription organization, string formCode, string fileName)
        {
            throw new NotSupportedException("The format of the report files of the financial control service is not known.");
        }
    }
}
