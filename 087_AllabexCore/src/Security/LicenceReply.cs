namespace Allabex.Core.Security
{
    /// <summary>
    /// Answer of the licence server: granted, or refused with the reason.
    /// </summary>
    public class LicenceReply
    {
        public LicenceReply(bool granted, string message)
        {
            Granted = granted;
            Message = message;
        }

        public bool Granted { get; private set; }

        public string Message { get; private set; }
    }
}
