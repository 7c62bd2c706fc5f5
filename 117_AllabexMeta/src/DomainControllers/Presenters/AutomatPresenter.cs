using System;
using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Meta.DomainControllers.Presenters
{
    /// <summary>
    /// The presenter of an automat (a settings object opened from an AUTOMAT_ property). A sub-automat is
    /// registered once per process by its description type with the presenter that opens it.
    /// </summary>
    public class AutomatPresenter : SimplePresenter
    {
        private static readonly Dictionary<Type, Type> s_subAutomats = new Dictionary<Type, Type>();

        /// <summary>Registers the sub-automat described by <typeparamref name="TDesc"/>, opened by <typeparamref name="TPresenter"/>.</summary>
        public static void RegisterSubAutomat<TDesc, TPresenter>() where TPresenter : AutomatPresenter
        {
            lock (s_subAutomats)
                s_subAutomats[typeof(TDesc)] = typeof(TPresenter);
        }
    }
}
