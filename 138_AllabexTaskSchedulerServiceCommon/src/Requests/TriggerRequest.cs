namespace Allabex.TaskSchedulerService.Common.Requests
{
    /// <summary>
    /// A trigger to add to a node of the task tree, to change or to remove.
    /// </summary>
    public class TriggerRequest
    {
        public TriggerRequest()
        {
        }

        public TriggerRequest(object trigger, int nodeLink, int triggerIndex)
        {
            Trigger = trigger;
            NodeLink = nodeLink;
            TriggerIndex = triggerIndex;
        }

        /// <summary>The trigger (an <see cref="Tasks.ITrigger"/>).</summary>
        public object Trigger { get; set; }

        /// <summary>Link of the node the trigger belongs to.</summary>
        public int NodeLink { get; set; }

        /// <summary>Position of the trigger among the node's triggers; -1 for none.</summary>
        public int TriggerIndex { get; set; }

        /// <summary>The trigger is new (else it replaces the one at <see cref="TriggerIndex"/>).</summary>
        public bool Create { get; set; }
    }
}
