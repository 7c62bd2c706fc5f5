using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the settings screen of a job that sends documents and mails its protocol: the
    /// data source of the job. The settings themselves stay with the job, so it has nothing of its
    /// own to save.
    /// </summary>
    public class SendProtocolSettingsModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
