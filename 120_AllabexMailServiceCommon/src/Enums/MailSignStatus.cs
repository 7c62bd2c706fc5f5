namespace Allabex.MailService.Common.Enums
{
    /// <summary>
    /// State of the electronic signature of a mail message.
    /// </summary>
    public enum MailSignStatus
    {
        None = 0,

        IsCorrect = 1,

        IsNotCorrect = 2
    }
}
