namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// The names of the commands a view raises to its presenter (<c>ViewEventArgs2.Event</c>); each
    /// name is the command's own upper-case word, as the views send them.
    /// </summary>
    public static class EventNames
    {
        public const string NEW = "NEW";

        public const string EDIT = "EDIT";

        public const string EXPORT = "EXPORT";

        public const string IMPORT = "IMPORT";
    }
}
