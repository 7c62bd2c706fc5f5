namespace Allabex.Svod.Utils
{
    /// <summary>
    /// The user of the application.
    /// </summary>
    public class SvodUserInfo
    {
        public int UserLink { get; set; }

        public string Login { get; set; }
    }
}
