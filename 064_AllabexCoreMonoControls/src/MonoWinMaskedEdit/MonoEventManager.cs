using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinMaskedEdit
{
  public class MonoEventManager : EventManagerBase
  {
    /// <summary>
    /// Gets the parent MonoMaskedEdit instance
    /// </summary>
    private readonly MonoMaskedEdit _MonoEdit;
    /// <summary>
    /// Exposes the owning control passed in at construction; it may be null if the caller passed
    /// null.
    /// </summary>
    public MonoMaskedEdit MaskedEdit
    {
      get
      {
        return _MonoEdit;
      }
    }

    /// <summary>
    /// The base is given 7 as its event slot count; every MonoEventIds value cast to int must fall
    /// inside that range.
    /// </summary>
    public MonoEventManager(MonoMaskedEdit Edit) : base(7)
    {
      this._MonoEdit = Edit;
    }

    /// <summary>
    /// Predicate method used to test if the specified event Id is in-progress.
    /// </summary>
    /// <param name="eventid">Event Id</param>
    /// <returns>True if the event is in progress</returns>
    public bool InProgress(MonoEventIds eventid)
    {
      return base.InProgress((int)eventid);
    }

    /// <summary>
    /// Predicate method used to test if the specified event Id is enabled.
    /// </summary>
    /// <param name="eventid">Event Id</param>
    /// <returns>True if the event is enabled</returns>
    public bool IsEnabled(MonoEventIds eventid)
    {
      return base.IsEnabled((int)eventid);
    }

    /// <summary>
    /// Sets the specified Event Id to active or disabled.
    /// </summary>
    /// <param name="eventid">Event Id</param>
    /// <param name="enabled">True if the event is enabled, false if it's disabled.</param>
    public void SetEnabled(MonoEventIds eventid, bool enabled)
    {
      base.SetEnabled((int)eventid, enabled);
    }

    /// <summary>
    /// In-progress is counted, not flagged, so nested handling of the same event needs a matching
    /// decrement for each increment.
    /// </summary>
    internal void IncrementInProgress(MonoEventIds eventid)
    {
      base.IncrementInProgress((int)eventid);
    }

    internal void DecrementInProgress(MonoEventIds eventid)
    {
      base.DecrementInProgress((int)eventid);
    }

    /// <summary>
    /// Only the enabled state decides; an event already in progress can still fire.
    /// </summary>
    public bool CanFireEvent(MonoEventIds eventid)
    {
      return IsEnabled(eventid);
    }
  }
}
