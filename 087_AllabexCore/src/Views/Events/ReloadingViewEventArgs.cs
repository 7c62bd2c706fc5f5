using Allabex.Core.DomainModels;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The view asks its presenter to load again what it shows (the outcome info).
    /// </summary>
    public class ReloadingViewEventArgs : ViewEventArgs
    {
        public ReloadingViewEventArgs(IOutcomeInfo outcomeInfo)
            : base(outcomeInfo)
        {
        }

        /// <summary>
        /// A reload by another identifier.
        /// </summary>
        public ReloadingViewEventArgs(IOutcomeInfo outcomeInfo, Allabex.Core.Identifiers.IOutcomeIdentifier outcomeIdentifier)
            : base(outcomeInfo)
        {
            OutcomeIdentifier = outcomeIdentifier;
        }

        /// <summary>
        /// A reload with what the view asks to change: the properties of its context to override, its view
        /// state to draw again with, the identifier to load by and what merges it into the one the view has
        /// (each may be null: nothing to change).
        /// </summary>
        public ReloadingViewEventArgs(IOutcomeInfo outcomeInfo, object overrideProperties, Allabex.Core.Views.ViewStates.IViewState viewState,
            Allabex.Core.Identifiers.IOutcomeIdentifier outcomeIdentifier, Allabex.Core.Identifiers.IOverrideMergeIdentifiers identifierMerger)
            : base(outcomeInfo)
        {
            OverrideProperties = overrideProperties;
            ViewState = viewState;
            OutcomeIdentifier = outcomeIdentifier;
            IdentifierMerger = identifierMerger;
        }

        /// <summary>
        /// A reload of the same identifier changed by the merger (the properties of the context to override
        /// may be null).
        /// </summary>
        public ReloadingViewEventArgs(IOutcomeInfo outcomeInfo, object overrideProperties, Allabex.Core.Identifiers.IdentifierMerger merger)
            : base(outcomeInfo)
        {
            OverrideProperties = overrideProperties;
            Merger = merger;
        }

        public object OverrideProperties { get; private set; }

        public Allabex.Core.Views.ViewStates.IViewState ViewState { get; private set; }

        public Allabex.Core.Identifiers.IOutcomeIdentifier OutcomeIdentifier { get; private set; }

        public Allabex.Core.Identifiers.IOverrideMergeIdentifiers IdentifierMerger { get; private set; }

        /// <summary>What changes the view's identifier before the reload; null when nothing changes it.</summary>
        public Allabex.Core.Identifiers.IdentifierMerger Merger { get; private set; }
    }
}
