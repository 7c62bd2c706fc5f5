namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Save the options of the user <see cref="UserLink"/>.
    /// </summary>
    public class SetUserOptionsEventArgs : SetOptionsEventArgs
    {
        public int? UserLink { get; set; }
    }
}
