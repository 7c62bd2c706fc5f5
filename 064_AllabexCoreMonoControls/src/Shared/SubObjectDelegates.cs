namespace Allabex.Core.MonoControls.Shared
{
    /// <summary>
    /// Represents the method that handles the disposal of a sub object.
    /// </summary>
    public delegate void SubObjectDisposedEventHandler(SubObjectBase notifier);

    /// <summary>
    /// Represents the method that handles a property change of a sub object.
    /// </summary>
    public delegate void SubObjectPropChangeEventHandler(PropChangeInfo propChange);
}
