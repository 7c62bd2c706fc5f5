namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// The stage of opening a dictionary list the view draws: starting, schemas loaded, data
    /// loading, binding, loaded, unlocked, or a message.
    /// </summary>
    public enum ProgressState
    {
        Starting,
        SchemasLoaded,
        DataLoading,
        DataBinding,
        DataLoaded,
        Unlocked,
        Message
    }
}
