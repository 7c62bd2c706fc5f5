namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// The kind of data base the application works with: the consolidation's own, or the one of the
    /// RPN notices (the screens of the RPN nodes switch to it).
    /// </summary>
    public enum DatabaseType
    {
        Svod = 0,
        Rpn = 1
    }
}
