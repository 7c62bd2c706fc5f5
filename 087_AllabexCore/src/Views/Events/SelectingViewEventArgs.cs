using Allabex.Core.DomainModels;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// A view asks its presenter to open what the user chose: the kind of choice (a mode name, or null) and
    /// its arguments.
    /// </summary>
    public class SelectingViewEventArgs : ViewEventArgs
    {
        public SelectingViewEventArgs(IOutcomeInfo outcomeInfo, string mode, object arguments)
            : base(outcomeInfo)
        {
            Mode = mode;
            Arguments = arguments;
        }

        public string Mode { get; private set; }

        public object Arguments { get; private set; }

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

        /// <summary>
        /// Frame the picking screen opens in.
        /// </summary>
        public Allabex.Core.Views.Abstract.Frame.FrameType SelectingFrameType { get; set; }
    }
}
