using System;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.Select
{
    /// <summary>
    /// Which presenter a view's selection (a pick from a relation) opens: the presenter's class and the
    /// relation it picks for.
    /// </summary>
    public class SelectablePresenterKey
    {
        /// <summary>
        /// The picking presenter <paramref name="presenterType"/> for the relation the view asks for.
        /// </summary>
        public SelectablePresenterKey(Type presenterType)
            : this(presenterType, null)
        {
        }

        public SelectablePresenterKey(Type presenterType, string relationID)
        {
            PresenterType = presenterType;
            RelationID = relationID;
        }

        /// <summary>
        /// The picking presenter opened for <paramref name="outcomeIdentifier"/> (in the host's frame).
        /// </summary>
        public SelectablePresenterKey(Type presenterType, string relationID, IOutcomeIdentifier outcomeIdentifier)
            : this(presenterType, relationID)
        {
            OutcomeIdentifier = outcomeIdentifier;
        }

        /// <summary>
        /// The picking presenter opened in a frame of <paramref name="frameType"/>.
        /// </summary>
        public SelectablePresenterKey(Type presenterType, FrameType frameType)
            : this(presenterType, null)
        {
            FrameType = frameType;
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

        /// <summary>
        /// The picking presenter opened for <paramref name="outcomeIdentifier"/> in <paramref name="viewContext"/>.
        /// </summary>
        public SelectablePresenterKey(Type presenterType, string relationID, IOutcomeIdentifier outcomeIdentifier, Allabex.Core.Views.Abstract.ViewContext.ViewContext viewContext)
            : this(presenterType, relationID)
        {
            OutcomeIdentifier = outcomeIdentifier;
            ViewContext = viewContext;
        }

        /// <summary>
        /// The picking presenter opened for <paramref name="outcomeIdentifier"/> in a frame of <paramref name="frameType"/>,
        /// its view context changed by <paramref name="viewContextOverride"/>.
        /// </summary>
        public SelectablePresenterKey(Type presenterType, string relationID, IOutcomeIdentifier outcomeIdentifier, FrameType frameType, ViewContextOverride viewContextOverride)
            : this(presenterType, relationID, outcomeIdentifier, frameType)
        {
            ViewContextOverride = viewContextOverride;
        }

        /// <summary>The view context the picking presenter opens in (null: the host's).</summary>
        public Allabex.Core.Views.Abstract.ViewContext.ViewContext ViewContext { get; }

        /// <summary>What to change in the picking presenter's view context (null: nothing).</summary>
        public ViewContextOverride ViewContextOverride { get; }

        public Type PresenterType { get; }

        public IOutcomeIdentifier OutcomeIdentifier { get; }

        public FrameType FrameType { get; }

        public string RelationID { get; }
    }
}
