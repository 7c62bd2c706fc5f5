using System;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract
{
    /// <summary>
    /// Which presenter a view's selection opens (the older form of <see cref="SelectablePresenterKey"/>):
    /// the presenter's class, the relation it picks for and, if given, the outcome and the view context
    /// it opens in.
    /// </summary>
    public class PresenterKey : SelectablePresenterKey
    {
        public PresenterKey(Type presenterType)
            : this(presenterType, null)
        {
        }

        public PresenterKey(Type presenterType, string relationID)
            : base(presenterType, relationID)
        {
        }

        public PresenterKey(Type presenterType, string relationID, IOutcomeIdentifier outcomeIdentifier, ViewContext viewContext)
            : base(presenterType, relationID, outcomeIdentifier, default(FrameType))
        {
            ViewContext = viewContext;
        }

        /// <summary>The view context the presenter opens in (null: the default one).</summary>
        public ViewContext ViewContext { get; }
    }
}
