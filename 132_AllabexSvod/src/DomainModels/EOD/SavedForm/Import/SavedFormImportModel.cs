using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.EOD.SavedForm.Import
{
    /// <summary>
    /// The model of the import of saved reports (script steps).
    /// </summary>
    public class SavedFormImportModel : ISimpleModel, Allabex.Core.DomainModels.IOutcomeInfo
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the script was started for (the import's or export's identifier).</summary>
        public IOutcomeIdentifier OutcomeIdentifier { get; set; }

        /// <summary>The script: its root's child elements are the steps ("bricks"), run one after the other.</summary>
        public System.Xml.Linq.XDocument ImportScript { get; set; }

        /// <summary>The step of <see cref="ImportScript"/> that runs now (null: none started yet).</summary>
        public System.Xml.Linq.XElement CurrentStep { get; set; }

        /// <summary>The documents the steps work on.</summary>
        public Allabex.Core.EOD.Models.EodOutcome Outcome { get; set; }

        /// <summary>The outcome info the import's extender is given: the documents of the run.</summary>
        object Allabex.Core.DomainModels.IOutcomeInfo.Outcome
        {
            get { return Outcome; }
            set { Outcome = (Allabex.Core.EOD.Models.EodOutcome)value; }
        }

        /// <summary>Lets go of what the run left: the documents and the step reached.</summary>
        public void CleanUp()
        {
            Outcome = null;
            CurrentStep = null;
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
