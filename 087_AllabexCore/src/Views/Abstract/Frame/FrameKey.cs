using Allabex.Core.Identifiers;

namespace Allabex.Core.Views.Abstract.Frame
{
    /// <summary>
    /// Identifies a frame of a view: which instance of the view, for which entity and outcome, in
    /// which view context. Equal keys stand for the same frame (and its saved layout).
    /// </summary>
    public class FrameKey
    {
        public FrameKey(int viewInstanceId, EntityIdentifier entityId, IOutcomeIdentifier outcomeId, ViewContextIdentifier viewContextId)
        {
            ViewInstanceId = viewInstanceId;
            EntityId = entityId;
            OutcomeId = outcomeId;
            ViewContextId = viewContextId;
        }

        public int ViewInstanceId { get; private set; }

        public EntityIdentifier EntityId { get; private set; }

        public IOutcomeIdentifier OutcomeId { get; private set; }

        public ViewContextIdentifier ViewContextId { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as FrameKey;
            return other != null
                   && other.ViewInstanceId == ViewInstanceId
                   && Equals(other.EntityId, EntityId)
                   && Equals(other.OutcomeId, OutcomeId)
                   && Equals(other.ViewContextId, ViewContextId);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = ViewInstanceId;
                hash = hash * 31 + (EntityId == null ? 0 : EntityId.GetHashCode());
                hash = hash * 31 + (OutcomeId == null ? 0 : OutcomeId.GetHashCode());
                return hash * 31 + (ViewContextId == null ? 0 : ViewContextId.GetHashCode());
            }
        }
    }
}
