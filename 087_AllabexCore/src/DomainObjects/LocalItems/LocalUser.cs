namespace Allabex.Core.DomainObjects.LocalItems
{
    /// <summary>
    /// A user who logged in on this computer, with the hash of the password of the last login
    /// (for offline logins).
    /// </summary>
    public class LocalUser : LocalItem
    {
        public string Password { get; set; }

        public int Id { get; set; }
    }
}
