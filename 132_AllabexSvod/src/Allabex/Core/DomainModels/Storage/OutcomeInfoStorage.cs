using System.Collections.Generic;
using Allabex.Core.Storage.Base;

namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>
    /// Keeps the outcomes of the screens (<see cref="IOutcomeInfo"/>) by the keys of their models, for
    /// other screens and jobs to read while the screens are open.
    /// </summary>
    public class OutcomeInfoStorage : IStorage<ModelKey>
    {
        private static readonly OutcomeInfoStorage s_instance = new OutcomeInfoStorage();

        private readonly Dictionary<ModelKey, IOutcomeInfo> m_outcomes = new Dictionary<ModelKey, IOutcomeInfo>();

        /// <summary>The storage that keeps the outcome of <paramref name="key"/>.</summary>
        public static OutcomeInfoStorage GetInstance(ModelKey key)
        {
            return s_instance;
        }

        /// <summary>Keeps <paramref name="outcomeInfo"/> under <paramref name="key"/>.</summary>
        public static void Store(ModelKey key, IOutcomeInfo outcomeInfo)
        {
            lock (s_instance.m_outcomes)
                s_instance.m_outcomes[key] = outcomeInfo;
        }

        public IOutcomeInfo Get(ModelKey key)
        {
            lock (m_outcomes)
            {
                IOutcomeInfo outcomeInfo;
                return key != null && m_outcomes.TryGetValue(key, out outcomeInfo) ? outcomeInfo : null;
            }
        }

        public void Remove(ModelKey key)
        {
            lock (m_outcomes)
                m_outcomes.Remove(key);
        }
    }
}
