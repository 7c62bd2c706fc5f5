namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// The command a presenter runs in its view's context.
    /// </summary>
    public enum PresenterCommandType
    {
        Open,
        Build,
        Reload,
        Save,
        Select
    }
}
