using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.MetaData
{
    /// <summary>
    /// The visual schema of a list: the descriptors that say how it is shown (its header
    /// <see cref="ListHeader"/>, the settings of its grid <see cref="Settings.GridSettings"/>).
    /// </summary>
    [Serializable]
    public class VisualSchema
    {
        private readonly List<object> m_descriptors;

        public VisualSchema(params object[] descriptors)
        {
            m_descriptors = new List<object>(descriptors ?? new object[0]);
        }

        /// <summary>
        /// The descriptors of the schema, in the order they were given.
        /// </summary>
        public IEnumerable<object> GetDescriptors()
        {
            return m_descriptors;
        }
    }
}
