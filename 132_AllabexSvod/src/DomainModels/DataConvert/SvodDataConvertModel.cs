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

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
