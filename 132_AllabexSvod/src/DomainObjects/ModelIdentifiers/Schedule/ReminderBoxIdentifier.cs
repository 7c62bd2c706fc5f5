using Allabex.Core.Identifiers;
using Allabex.Svod.Utils;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule
{
    /// <summary>
    /// A page of a reminder box: which reminders (<see cref="ReminderType"/>) of whom
    /// (<see cref="Name"/>: the user or form; <see cref="ParentLink"/>: the reminder whose receivers
    /// are listed), only new and/or disabled ones, and the page number.
    /// </summary>
    public class ReminderBoxIdentifier : IOutcomeIdentifier
    {
        public ReminderType ReminderType { get; set; }

        public string Name { get; set; }

        public int? ParentLink { get; set; }

        public bool IsNew { get; set; }

        public bool IsDisable { get; set; }

        public int PageNumber { get; set; }
    }
}
