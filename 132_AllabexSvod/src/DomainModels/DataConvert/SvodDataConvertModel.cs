using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.DataConvert
{
    /// <summary>
    /// The model of the conversion of data between data sources.
    /// </summary>
    public class SvodDataConvertModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        /// <summary>The connection settings of the data source the model works on.</summary>
        public Allabex.DbClient.ConnectionSettings ConnectionSettings
        {
            get { return DataSource != null ? DataSource.ConnectionSettings : null; }
        }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The run of the conversion its results (the protocol, the templates converted) are kept under.</summary>
        public System.Guid Guid { get; set; }

        /// <summary>The key the model's outcome is kept under while the screen is open.</summary>
        public Allabex.Core.DomainModels.Storage.ModelKey Key => new Allabex.Core.DomainModels.Storage.ModelKey(GetType(), DataSource, EntityID, null);

        /// <summary>The result of the conversion (among its tables DICTIONARY_FORMS: the forms converted).</summary>
        public RelationalOutcome Outcome { get; set; }

        /// <summary>Converts the data as <paramref name="description"/> says; what the conversion reads and writes is shown in no file.</summary>
        public void Convert(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, object description)
        {
            throw new System.NotSupportedException("What the data conversion reads and writes is not known.");
        }

        /// <summary>The data the view asks for with the event <paramref name="eventName"/>; what each event loads is shown in no file.</summary>
        public System.Data.DataSet GetData(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, string eventName, object additional)
        {
            throw new System.NotSupportedException("What the data conversion loads for an event of its view is not known.");
        }

        /// <summary>Builds the report of the conversion run; its content is shown in no file.</summary>
        public void ProcessConvertReport(Allabex.Core.Multithreading.IBackgroundHandler bgHandler)
        {
            throw new System.NotSupportedException("The report of the data conversion is not known.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
