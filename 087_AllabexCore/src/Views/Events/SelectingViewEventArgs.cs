using Allabex.Core.DomainModels;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// A view asks its presenter to open what the user chose: the kind of choice (a mode name, or null) and
    /// its arguments.
    /// </summary>
    public class SelectingViewEventArgs : SelectingViewEventBaseArgs
    {
        public SelectingViewEventArgs(IOutcomeInfo outcomeInfo, string mode, object arguments)
            : base(outcomeInfo)
        {
            Mode = mode;
            Arguments = arguments;
        }

        /// <summary>
        /// The pick of a value for the relation <paramref name="relationID"/>, starting from <paramref name="current"/>.
        /// </summary>
        public SelectingViewEventArgs(string relationID, object current)
        {
            RelationID = relationID;
            Current = current;
        }

        public string Mode { get; private set; }

        public object Arguments { get; private set; }

        /// <summary>
        /// Frame the picking screen opens in.
        /// </summary>
        public Allabex.Core.Views.Abstract.Frame.FrameType SelectingFrameType { get; set; }

        /// <summary>
        /// View context the picking screen opens in (null: its default).
        /// </summary>
        public Allabex.Core.Views.Abstract.ViewContext.ViewContext SelectingViewContext { get; set; }

        /// <summary>
        /// View context the pick blocks while the picking screen is open (null: none).
        /// </summary>
        public Allabex.Core.Views.Abstract.ViewContext.ViewContext BlockingViewContext { get; set; }

        /// <summary>
        /// Whether several values may be picked.
        /// </summary>
        public bool MultiSelect { get; set; }

        /// <summary>
        /// Data source the picking screen works on (null: the presenter's).
        /// </summary>
        public Allabex.Core.Data.DataSource DataSource { get; set; }

        /// <summary>
        /// What the picking screen is handed besides the identifier (its view state tag).
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Makes a pick step by step: the relation and current value first, then what else is set.
        /// </summary>
        public class Builder
        {
            private readonly SelectingViewEventArgs m_args;

            public Builder(string relationID, object current = null)
            {
                m_args = new SelectingViewEventArgs(relationID, current);
            }

            /// <summary>
            /// The pick of a value for <paramref name="relationID"/> from <paramref name="current"/>, asked
            /// for <paramref name="source"/> (the outcome info the view shows, or the model of its presenter).
            /// </summary>
            public Builder(object source, string relationID, object current)
            {
                m_args = new SelectingViewEventArgs(source as IOutcomeInfo, relationID, current);
                m_args.RelationID = relationID;
                m_args.Current = current;
            }

            public Builder OutcomeIdentifier(Allabex.Core.Identifiers.IOutcomeIdentifier outcomeIdentifier)
            {
                m_args.OutcomeIdentifier = outcomeIdentifier;
                return this;
            }

            public Builder SelectingViewContext(Allabex.Core.Views.Abstract.ViewContext.ViewContext viewContext)
            {
                m_args.SelectingViewContext = viewContext;
                return this;
            }

            public Builder BlockingViewContext(Allabex.Core.Views.Abstract.ViewContext.ViewContext viewContext)
            {
                m_args.BlockingViewContext = viewContext;
                return this;
            }

            public Builder MultiSelect(bool multiSelect = true)
            {
                m_args.MultiSelect = multiSelect;
                return this;
            }

            public Builder DataSource(Allabex.Core.Data.DataSource dataSource)
            {
                m_args.DataSource = dataSource;
                return this;
            }

            public Builder Tag(object tag)
            {
                m_args.Tag = tag;
                return this;
            }

            public SelectingViewEventArgs Build()
            {
                return m_args;
            }
        }
    }
}
