using System;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.Frame;

namespace Allabex.Core.DomainControllers.Abstract.Select
{
    /// <summary>
    /// Which presenter a view's selection (a pick from a relation) opens: the presenter's class and the
    /// relation it picks for.
    /// </summary>
    public class SelectablePresenterKey
    {
        public SelectablePresenterKey(Type presenterType, string relationID)
        {
            PresenterType = presenterType;
            RelationID = relationID;
        }

        /// <summary>
        /// The picking presenter opened for <paramref name="outcomeIdentifier"/> in a frame of <paramref name="frameType"/>.
        /// </summary>
        public SelectablePresenterKey(Type presenterType, string relationID, IOutcomeIdentifier outcomeIdentifier, FrameType frameType)
            : this(presenterType, relationID)
        {
            OutcomeIdentifier = outcomeIdentifier;
            FrameType = frameType;
        }

        public Type PresenterType { get; }

        public IOutcomeIdentifier OutcomeIdentifier { get; }

        public FrameType FrameType { get; }

        public string RelationID { get; }
    }
}
