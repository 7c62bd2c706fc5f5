using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.BFT
{
    /// <summary>
    /// The model of the sending of the 86n documents to the Moscow portal.
    /// </summary>
    public class Msk86NSendModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The saved forms sent.</summary>
        public Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList.SavedFormsDictionaryIdentifier OutcomeIdentifier { get; set; }

        /// <summary>How the file sent is signed.</summary>
        public Allabex.Svod.Utils.Settings.EDS.EdsSignSettings Settings { get; set; } = new Allabex.Svod.Utils.Settings.EDS.EdsSignSettings();

        /// <summary>The 86n file sent (signed before the sending).</summary>
        public string FileName { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
