namespace Allabex.WebNext.Core
{
    /// <summary>
    /// The user must change the password at sign-in: the rules of the new password (least length,
    /// whether its strength is checked) and the message to show.
    /// </summary>
    public class ChangePswInfo
    {
        public ChangePswInfo(int pswLength, bool pswCheckStrength, string pswMessage)
        {
            PswLength = pswLength;
            PswCheckStrength = pswCheckStrength;
            PswMessage = pswMessage;
        }

        public int PswLength { get; }

        public bool PswCheckStrength { get; }

        public string PswMessage { get; }
    }
}
