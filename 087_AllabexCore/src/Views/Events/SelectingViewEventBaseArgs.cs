using Allabex.Core.DomainModels;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// What every pick a view asks its presenter to open carries: the relation (field) the user picks a
    /// value for, the value the pick starts from and what the picking screen is opened for.
    /// </summary>
    public class SelectingViewEventBaseArgs : ViewEventArgs
    {
        public SelectingViewEventBaseArgs()
        {
        }

        public SelectingViewEventBaseArgs(IOutcomeInfo outcomeInfo)
            : base(outcomeInfo)
        {
        }

        /// <summary>
        /// The relation (field) the user picks a value for.
        /// </summary>
        public string RelationID { get; set; }

        /// <summary>
        /// The current value (row, item) the pick starts from.
        /// </summary>
        public object Current { get; set; }

        /// <summary>
        /// What the picking screen is opened for (null: its default).
        /// </summary>
        public Allabex.Core.Identifiers.IOutcomeIdentifier OutcomeIdentifier { get; set; }
    }
}
