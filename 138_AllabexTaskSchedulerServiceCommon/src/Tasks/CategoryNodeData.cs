using System.Collections.Generic;

namespace Allabex.TaskSchedulerService.Common.Tasks
{
    /// <summary>
    /// A category of the scheduler's task tree.
    /// </summary>
    public class CategoryNodeData : NodeData
    {
        public CategoryNodeData()
        {
        }

        public CategoryNodeData(string name, List<ITrigger> triggers, bool allowTriggerInheritance, List<ITrigger> triggerFilter)
            : base(name, triggers, triggerFilter)
        {
            AllowTriggerInheritance = allowTriggerInheritance;
        }

        /// <summary>Tasks of the category are also started by the category's triggers.</summary>
        public bool AllowTriggerInheritance { get; set; }
    }
}
