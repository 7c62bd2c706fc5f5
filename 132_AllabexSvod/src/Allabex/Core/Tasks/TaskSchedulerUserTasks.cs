using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Allabex.Core.Tree;
using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Core.Tasks
{
    /// <summary>
    /// The tasks the user scheduled in this application (the user's node of the scheduler): a tree of
    /// task nodes, each with its task's code, its name, description and triggers.
    /// </summary>
    public static class TaskSchedulerUserTasks
    {
        private static readonly ConditionalWeakTable<TaskScheduler, ITree<NodeData>> s_userNodes =
            new ConditionalWeakTable<TaskScheduler, ITree<NodeData>>();

        extension(TaskScheduler scheduler)
        {
            /// <summary>The tree of the tasks the user scheduled (empty when the scheduler is made).</summary>
            public ITree<NodeData> UserNode => s_userNodes.GetValue(scheduler, s => NodeTree<NodeData>.Provider.NewTree());

            /// <summary>Takes the task <paramref name="node"/> out of the user's tasks.</summary>
            public void RemoveNode(INode<NodeData> node)
            {
                node.Remove();
            }

            /// <summary>
            /// Adds to <paramref name="parent"/> the task <paramref name="taskId"/> under <paramref name="name"/>, started by
            /// <paramref name="triggers"/> (<paramref name="triggerFilter"/>: the triggers that hold it back); its node.
            /// </summary>
            public INode<NodeData> AddTask(string taskId, ITree<NodeData> parent, string name, string description,
                List<ITrigger> triggers, List<ITrigger> triggerFilter)
            {
                return parent.AddChild(new Allabex.Core.DomainControllers.Tasks.TaskSchedulerModels.TaskNodeData(taskId, name, description, triggers, triggerFilter));
            }
        }
    }
}
