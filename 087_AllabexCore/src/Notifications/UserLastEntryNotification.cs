using System;

namespace Allabex.Core.Notifications
{
    /// <summary>
    /// Tells the user when they last signed in; shown when that time is known.
    /// </summary>
    public class UserLastEntryNotification : IStartupNotification
    {
        public UserLastEntryNotification(DateTime userLastEntry)
        {
            UserLastEntry = userLastEntry;
        }

        public DateTime UserLastEntry { get; }

        public string Type => "UserLastEntry";

        public string Message => $"Последний вход в систему: {UserLastEntry:dd.MM.yyyy HH:mm:ss}";

        public bool IsActive => UserLastEntry != default(DateTime);
    }
}
