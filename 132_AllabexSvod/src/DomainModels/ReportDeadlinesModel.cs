using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The model of the screen of the reporting deadlines: the identifier it was opened for (its mode); the data is
    /// loaded and printed by the screen, which has nothing of its own to save.
    /// </summary>
    public class ReportDeadlinesModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        public ReportDeadlinesIdentifier OutcomeIdentifier { get; set; }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
