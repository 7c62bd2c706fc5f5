namespace Allabex.Svod.Utils
{
    /// <summary>
    /// Which reminders a reminder box lists: those of a form, the user's incoming or personal
    /// ones, those the user created, sent to self, or those of one receiver.
    /// </summary>
    public enum ReminderType
    {
        Form,
        Incoming,
        Personal,
        Created,
        SentToSelfMe,
        Receiver
    }
}
