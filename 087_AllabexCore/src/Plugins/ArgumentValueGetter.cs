namespace Allabex.Core.Plugins
{
    /// <summary>
    /// Gives a plug-in the value of one of its arguments (for example "NODE") from the place it
    /// was started in; null when there is none.
    /// </summary>
    public delegate object ArgumentValueGetter(string argumentKey);
}
