using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.BFT
{
    /// <summary>
    /// The model of the settings screen of the BFT dictionaries import job: the data source of the job.
    /// The settings are kept by the task, so it saves nothing.
    /// </summary>
    public class BFTDictImportSettingsModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
