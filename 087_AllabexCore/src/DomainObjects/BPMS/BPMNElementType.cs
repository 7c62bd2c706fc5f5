/*
 * Numbers the kinds of element a route's BPMNElement can be: tasks, inclusive gateways, and start,
 * intermediate and boundary events.
 */
namespace Allabex.Core.DomainObjects.BPMS
{
    /// <summary>
    /// Kinds of the elements of a business process route (BPMN notation).
    /// </summary>
    public enum BPMNElementType
    {
        /// <summary>
        /// Task is 0, so an unset BPMNElementType reads as Task; later members count up by one, so
        /// inserting one shifts every value below it.
        /// </summary>
        Task = 0,
        StartEvent,
        EndEvent,
        Inclusive,
        AddTask,
        AddInclusive,
        OutIncClosure,
        MessageStartEvent,
        SignalStartEvent,
        EscalationStartEvent,
        MessageIntermediateCatchEvent,
        SignalIntermediateCatchEvent,
        TimerIntermediateCatchEvent,
        EscalationIntermediateCatchEvent,
        IntermediateMessageThrowEvent,
        IntermediateThrowMessageEvent,
        IntermediateThrowSignalEvent,
        IntermediateThrowEscalationEvent,
        BoundaryMessageEvent,
        BoundarySignalEvent,
        BoundaryTimerEvent,
        BoundaryEscalationEvent
    }
}
