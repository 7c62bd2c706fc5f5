using System.Collections.Generic;
using Allabex.Utilities;
using Allabex.Utilities.Serialization;

namespace Allabex.TaskSchedulerService.Common.Tasks
{
    /// <summary>
    /// A node of the scheduler's task tree (a category or a task), with the triggers set on it.
    /// </summary>
    public class NodeData
    {
        private SerializableArrayList m_triggers;
        private SerializableArrayList m_triggerFilter;

        public NodeData()
        {
        }

        /// <summary>
        /// A new node, with a new link.
        /// </summary>
        public NodeData(string name, List<ITrigger> triggers, List<ITrigger> triggerFilter)
        {
            Link = Utils.GetULink31();
            Name = name;
            m_triggers = new SerializableArrayList(triggers);
            m_triggerFilter = new SerializableArrayList(triggerFilter);
        }

        public int Link { get; set; }

        /// <summary>Link of the parent category; 0 at the top of the tree.</summary>
        public int ParentLink { get; set; }

        public string Name { get; set; }

        /// <summary>The triggers (<see cref="ITrigger"/>) of the node.</summary>
        public SerializableArrayList Triggers
        {
            get => m_triggers ??= new SerializableArrayList();
            set => m_triggers = value;
        }

        public SerializableArrayList TriggerFilter
        {
            get => m_triggerFilter ??= new SerializableArrayList();
            set => m_triggerFilter = value;
        }
    }
}
