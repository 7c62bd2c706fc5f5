using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The model of the report navigation: the mode it was opened in (its identifier), the time stamp of the budget tree it last loaded and the navigation settings of the user.
    /// </summary>
    public class ReportNavigationModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The identifier the navigation was opened with (its mode).</summary>
        public ReportNavigationIdentifier OutcomeIdentifier { get; private set; }

        /// <summary>The same identifier, as the older presenters name it.</summary>
        public ReportNavigationIdentifier Identifier => OutcomeIdentifier;

        /// <summary>What the navigation loaded for its identifier; null until it is opened.</summary>
        public object Outcome { get; set; }

        /// <summary>The time stamp of the budget tree last loaded, passed back on the next load so an unchanged tree is not read again.</summary>
        public object BudgetTreeTimeStamp { get; set; }

        /// <summary>Whether the dictionaries are read through the client's internal cache.</summary>
        public bool InternalCacheMode { get; set; }

        /// <summary>The user's settings of the navigation.</summary>
        public ReportNavigationSettings Settings { get; set; } = new ReportNavigationSettings();

        /// <summary>Replaces the identifier (the next reload works with the new mode).</summary>
        public void ModifyOutcomeIdentifier(IOutcomeIdentifier identifier)
        {
            OutcomeIdentifier = (ReportNavigationIdentifier)identifier;
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
